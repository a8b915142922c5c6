/*
 * Provides a lazily created singleton that loads English-keyed translations from Resources text
 * assets and tracks the current language. The first Instance read finds or creates the controller,
 * loads the dictionary, restores the language saved in PlayerPrefs and applies it. Setting
 * CurrentLanguage notifies languageChanged subscribers, which then call TranslateIfAvailable.
 * SetSelectedLanguage saves a choice and applies it at once.
 */
using UnityEngine;
using System;
using PRIDALIN;
using System.Collections.Generic;
using System.Linq;

namespace PRIDALIN
{
	public class PRIDALINLocalizationController : MonoBehaviour
	{
		private Language _CurrentLanguage;
		private static bool _DataCached = false;
		public Dictionary<string, string[]> EnglishToOthers = new Dictionary<string, string[]>();

		public LanguageChanged languageChanged;
		public delegate void LanguageChanged();

		public enum Language
		{
			English,
			Spanish,
			Arabic,
			Chinese,
			ChineseTraditional,
			French,
			Japanese,
			Russian,
			Korean,
			Dutch,
			Hindi,
			German
		}

		/// <summary>
		/// Uses the same word-by-word measuring wrap as PRIDALINLocalization.SetText.
		/// </summary>
		public void SetMultilineTextMesh(TextMesh txtMesh,float MaxLengthOfRenderer)
		{
			float maxLength = MaxLengthOfRenderer;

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

				if(rendererBound > maxLength)
				{
					result = result.Substring(0, result.Length - word.Length);
					result = result + "\n" + word;
					sText = result;
					t.text = sText;
				}
			}
		}



		public static PRIDALINLocalizationController Instance { 
			get {
				if (instance == null)
				{
					// If no PRIDALINLocalizationController is in the scene, create one.
					instance = FindObjectOfType(typeof(PRIDALINLocalizationController)) as PRIDALINLocalizationController;
					if (instance == null)
					{
						var controllerGameObject = new GameObject("PRIDALINLocalizationController");
						// Only a newly created controller is kept across scene loads; one found in
						// the scene isn't marked here.
						DontDestroyOnLoad(controllerGameObject);
						instance = controllerGameObject.AddComponent<PRIDALINLocalizationController> ();
					}
					PRIDALINHandling.MakeChildOfPRIDALIN (instance.transform);
				}

				if (!DataCached) {
					instance.CacheDataIfNotIfHad ();

					//Decide Language
					if (PlayerPrefs.HasKey ("Language")) {
						// The saved int is cast straight to Language; SetSelectedLanguage then
						// writes it back to PlayerPrefs.
						int lang=PlayerPrefs.GetInt("Language");
						SetSelectedLanguage ((Language)lang);
					}
					// Runs even with no saved key, so CurrentLanguage is set to the default
					// English and listeners are notified.
					instance.SetActualLanguage ();
				}
				return instance; 
			}
		}

		void Start()
		{

		}

		public static bool DataCached {
			get { return _DataCached; }
		}

		public void CacheDataIfNotIfHad()
		{
			if (!DataCached) {
				// Set before loading, so the Instance reads made from SetSelectedLanguage during
				// first access find the data cached and don't re-enter this block.
				_DataCached = true;

				string path = @"PRIDALINLocalization/PRIDALINLocalization";
				TextAsset[] translations = Resources.LoadAll<TextAsset> (path);

					foreach (var asset in translations) {
							// The asset name is the English key, and each line is one non-English
							// language in enum order. A duplicate name makes Add throw. Any '\r'
							// is dropped before splitting on '\n'.
							EnglishToOthers.Add (asset.name, asset.text.Replace ("\r", "").Split ('\n'));
							// The text is already split into the dictionary, so the asset can be
							// released.
							Resources.UnloadAsset (asset);
					}
			}
		}

		private static PRIDALINLocalizationController instance = null;

		/// <summary>
		/// External Interface Calls
		/// </summary>
		public String TranslateIfAvailable(String from)
		{
			// Returns the input unchanged when it isn't a key or the language is English; an asset
			// with fewer lines than the computed index makes the lookup throw.
			if (EnglishToOthers.ContainsKey(from))
			{

					if (this.CurrentLanguage != Language.English)
					{
							return EnglishToOthers[from][((int)this.CurrentLanguage)-1];
					}

			}
			return from;
		}

		public Language CurrentLanguage
		{
			get { return _CurrentLanguage; }
			set
			{
				_CurrentLanguage = value;
					// Invoking with no subscribers throws and is ignored here; an exception in one
					// handler is also swallowed, and handlers after it don't run.
					try {
								this.languageChanged ();
					}catch(Exception){
					}
			}
		}

		private static SystemLanguage _systemLanguageEditorOnly;
		[Obsolete("systemLanguageEditorOnly is deprecated.", false)]
		public static SystemLanguage systemLanguageEditorOnly
		{
			get { return _systemLanguageEditorOnly; }
			set
			{
				_systemLanguageEditorOnly = value;
				// Re-applies selectedLanguage and notifies listeners; the stored value only
				// changes what GetSystemLanguage returns in the editor.
				Instance.SetActualLanguage ();
			}
		}

		[Obsolete("GetSystemLanguage is deprecated. Use GetSelectedLanguage Instead.", false)]
		public static SystemLanguage GetSystemLanguage
		{
			get
			{
				if (Application.isEditor)
					return systemLanguageEditorOnly;
				else
					return Application.systemLanguage;
			}
		}

		private static Language selectedLanguage=Language.English;

		public static void SetSelectedLanguage(Language lang)
		{
			selectedLanguage = lang;
			// Saved as its int value, which Instance reads back on its first access in a later
			// run.
			PlayerPrefs.SetInt ("Language", (int)lang);
			PlayerPrefs.Save ();
			Debug.Log ("PRIDALINLocalizationController.instance  : "+PRIDALINLocalizationController.Instance);
			//To Set Actual language When run
			Instance.SetActualLanguage ();

		}

		public static Language GetSelectedLanguage
		{
			get
			{
				return selectedLanguage;			
			}
		}

		public void SetActualLanguage()
		{
			Debug.Log ("Language changed");
			// Assigning always raises languageChanged, even when the language is unchanged.
			CurrentLanguage = GetSelectedLanguage;
		}
	}
}
