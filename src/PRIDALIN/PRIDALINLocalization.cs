/*
 * Keeps a TextMesh showing the translation of its starting text. The text present at the first
 * enable is kept as the English key. Each enable and each languageChanged event from the
 * controller rewrites the mesh from that key. For rich text, the leading tag is kept and only the
 * text after it is translated. The result can also be wrapped to TextMaxLength by measuring the
 * renderer.
 */
using System;
using System.Linq;
using UnityEngine;

namespace PRIDALIN
{
	[RequireComponent (typeof(TextMesh))]
	public class PRIDALINLocalization : MonoBehaviour {
		[HideInInspector]
		private TextMesh txtMesh;

		public bool doArrangeTextByCanvasLength=false;

		[HideInInspector]
		private string defaultValue = string.Empty;

		public float TextMaxLength = 3f;

		[ContextMenu("Set Current Renderer Width")]
		void SetCurrentRendererWidth()
		{
			TextMaxLength= GetComponent<TextMesh> ().GetComponent<Renderer> ().bounds.size.x;
		}

		private void OnEnable()
		{
			// Only the first enable captures the key, so later enables don't translate text that
			// is already translated.
			if (txtMesh == null)
			{
				txtMesh = GetComponent<TextMesh>();
				defaultValue = txtMesh.text;
			}

			// Reading Instance on the next line may create and load the controller.
			LanguageChangedSingle();
			PRIDALINLocalizationController.Instance.languageChanged += LanguageChangedSingle;
		}

		private void OnDisable()
		{
			PRIDALINLocalizationController.Instance.languageChanged -= LanguageChangedSingle;
		}

		void SetTextOfLocalLanguange()
		{
			string nText = string.Empty;
			string nTextLast = string.Empty;

			string txt = defaultValue;
			string gotText = this.defaultValue;

			// Example: "<b>Play</b>" gives prefix "<b>", key "Play" and suffix "</b>"; everything
			// from the second '<' on is kept untranslated.
			if (gotText.Length > 0 && gotText [0] == '<' && gotText.Contains ("</")) {
				//RichText
				int i = 0;
				do {
					nText = nText + gotText [i];
					i++;
				} while(gotText [i] != '>');
				nText = nText + ">";
				i += 1;
				txt = string.Empty;

				for (; gotText [i] != '<';) {
					txt = txt + gotText [i];
					i++;
				}
				for (; i < gotText.Length; i++) {
					nTextLast = nTextLast + gotText [i];
				}
			}// RichText end 

			txtMesh.text = nText + PRIDALINLocalizationController.Instance.TranslateIfAvailable(txt) + nTextLast;

			//Do Nessasary positioning 
			if (doArrangeTextByCanvasLength) {
				SetText ();
			}
		}

		/// <summary>
		/// Adds one word at a time and measures the rendered width after each. On overflow the word
		/// moves to a new line and the space before it stays at the end of the previous line, so "A
		/// B" becomes "A \nB". A first word that is already too wide gets a leading newline.
		/// </summary>
		public void SetText(){
			TextMesh t = txtMesh;
			string sText = t.text.ToString ();
			string[] strArray = sText.Split(' ');

			string result = string.Empty;

			for(int i=0;i < strArray.ToArray().Length;i++)
			{
				string word =  strArray[i].Trim();

				if(i==0)
				{
					result = strArray[0];
					sText = result;
					t.text = sText;
				}

				if(i>0)
				{
					result =  result + " " + word;
					sText = result;
					t.text = sText;
				}

				var rendererBound = t.GetComponent<Renderer>().bounds.size.x;

				if(rendererBound > TextMaxLength)
				{
					result = result.Substring(0, result.Length - word.Length);
					result = result + "\n" + word;
					sText = result;
					t.text = sText;
				}
			}
		}


		private void Start()
		{
		}

		private void LanguageChangedSingle()
		{
			SetTextOfLocalLanguange();
		}
	}


}
