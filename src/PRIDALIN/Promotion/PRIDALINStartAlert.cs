/*
 * Persistent pop-up that presents one promotion. Show stores the AlertData, SetUp copies its texts
 * and colours onto the labels and renderers, and if promotional input is currently disabled the
 * panel is activated and slid down into view while ads are hidden. Close and Action are gated by
 * CanInteract, which both slide coroutines clear until they finish. Closing re-enables ads and
 * slides the panel up before deactivating it, and Action then opens the stored URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDALIN.Promotion
{
    public class PRIDALINStartAlert : PRIDALINSingleton<PRIDALINStartAlert>
    {
        /// <summary>
        /// No and Yes are the label TextMeshes inside the two buttons, not the buttons themselves.
        /// </summary>
        public TextMesh Title,Message,No,Yes;
        /// <summary>
        /// Colours go to these renderers' shared materials, so every renderer using the same
        /// material changes with them.
        /// </summary>
        public  Renderer TitleRenderer,ButtonRenderer,MainBGRenderer;
        [Space]
        public float MaxMessageSize;
        /// <summary>
        /// Parent of all visible parts; the show and hide coroutines move it along local y to slide
        /// the whole panel.
        /// </summary>
        public Transform CommonParent;

        public Camera ThisCamera;
		public static PRIDALINStartAlert Instance;
        public bool DataLoaded = false;
        public PRIDALINPromotionElement AssignedElement;
        /// <summary>
        /// Cleared while either slide runs so Close and Action ignore taps mid-animation, and set
        /// again when the slide ends.
        /// </summary>
        private bool CanInteract = true;
        private bool isFirstTime = true;

        /// <summary>
        /// Last data passed to Show; Action reads its url.
        /// </summary>
        public AlertData alertdata;

        /// <summary>
        /// Runs in the editor when gizmos draw, filling empty references by child path; the seven
        /// label and renderer fields are filled only when Title is null.
        /// </summary>
        private void OnDrawGizmos()
        {

            
            if (ThisCamera == null)
            {
                ThisCamera = transform.FindChild("Camera").GetComponent<Camera>();
            }

            if (CommonParent == null)
            {
                CommonParent = transform.FindChild("CommonParent");
            }

            if (Title == null)
            {
                Title = transform.FindChild("CommonParent").FindChild("PRIDALINStartAlert_Title_Text").GetComponent<TextMesh>();
                Message = transform.FindChild("CommonParent").FindChild("PRIDALINStartAlert_Message").GetComponent<TextMesh>();
                No = transform.FindChild("CommonParent").FindChild("Btns").FindChild("PRIDALINStartAlert_No_Btn").FindChild("Label_Text").GetComponent<TextMesh>();
                Yes = transform.FindChild("CommonParent").FindChild("Btns").FindChild("PRIDALINStartAlert_Yes_Btn").FindChild("Label_Text").GetComponent<TextMesh>();
                TitleRenderer = transform.FindChild("CommonParent").FindChild("PRIDALINStartAlert_UpperPanel").GetComponent<Renderer>();
                ButtonRenderer = transform.FindChild("CommonParent").FindChild("Btns").FindChild("PRIDALINStartAlert_No_Btn").GetComponent<Renderer>();
                MainBGRenderer = transform.FindChild("CommonParent").FindChild("PRIDALINStartAlert_BG").GetComponent<Renderer>();
            }


        }

        void Awake()
        {
			if (Instance == null)
				Instance = this;
			else if (Instance != this)
				Destroy(this);
        }

		void Start()
        {
			// Starts hidden until Show activates it, survives scene loads, and is moved under the
			// shared PRIDALIN root.
			gameObject.SetActive(false);
			DontDestroyOnLoad(gameObject);
			PRIDALINHandling.MakeChildOfPRIDALIN(transform);
			
		}

		/// <summary>
		/// Forgets the element an earlier promotion response assigned.
		/// </summary>
		public void Empty()
		{
			AssignedElement = null;
		}


		/// <summary>
		/// Puts the panel 35 units above rest, waits half a second of scaled time, then eases it
		/// down for one scaled second; each frame closes deltaTime*20 of the gap, about a third at
		/// 60 fps, so it ends very near y=0.
		/// </summary>
		IEnumerator AnimateToShow()
        {		
            CanInteract = false;
            Vector3 StartPoint = new Vector3(0, 35, -1.651632f);
			CommonParent.localPosition = StartPoint;
			yield return new WaitForSeconds(0.5f);
			float TimeStarted = Time.time;
			while (Time.time - TimeStarted < 1)
			{
				CommonParent.localPosition = Vector3.Lerp(CommonParent.localPosition, new Vector3(0,0, -1.651632f), Time.deltaTime * 20f) ;
				yield return new WaitForEndOfFrame();
			}
			
			CanInteract = true;
		}

		/// <summary>
		/// Ignored while a slide runs; the hide coroutine clears CanInteract before StartCoroutine
		/// returns.
		/// </summary>
		public void Close()
		{
			if (CanInteract)
			{
				PRIDALINPromotion.Instance.DisablePromotionInteraction();
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowAds(true);
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowBannerAd();
				StartCoroutine(AnimateToHide());
			}
		}

		/// <summary>
		/// The url line still runs after Close because the check has already passed.
		/// </summary>
		public void Action()
		{
			if(CanInteract)
			{
				Close();

				Debug.Log("Alert yes :"+alertdata.url);
		
				Application.OpenURL(alertdata.url);

			}
		}

		/// <summary>
		/// Timed on realtimeSinceStartup, so the one-second length does not depend on
		/// Time.timeScale; the object is deactivated once it ends.
		/// </summary>
		IEnumerator AnimateToHide()
		{
			CanInteract = false;
			float TimeStarted = Time.realtimeSinceStartup;

            Vector3 StartPoint =new Vector3(0,0, -1.651632f);
            Vector3 Target =new Vector3(0,30, -1.651632f);
			
			CommonParent.localPosition = StartPoint;
			while (Time.realtimeSinceStartup - TimeStarted < 1)
			{
				CommonParent.localPosition = Vector3.Lerp(CommonParent.localPosition,Target,Time.deltaTime * 20f);
				yield return new WaitForEndOfFrame();
			}

			CanInteract = true;
			gameObject.SetActive(false);
		}

        public void SetUp(AlertData alertData)
        {
            Title.text = alertData.gameName;
            No.text = alertData.buttonNoText;
            Yes.text = alertData.buttonYesText;
            string btn_1_Name = "PRIDALINStartAlert_No_Btn";
            string btn_2_Name = "PRIDALINStartAlert_Yes_Btn";
            No.name = btn_1_Name;
            Yes.name = btn_2_Name;
            Debug.Log("Alert message : " + alertData.backGroundMessage);
            // Null messages or ones under four characters get the default text.
            if (alertData.backGroundMessage == null || alertData.backGroundMessage.Length < 4)
            {
                Message.text = "FREE for Limited Time!!\nDownload Now?";
            }
            else
            {
                try
                {
                    // Breaks the line after each period: "Big sale. Play now." becomes "Big
                    // sale.\n Play now.\n".
                    Message.text = alertData.backGroundMessage.Replace(".", ".\n");
                }
                catch
                {
                    Message.text = "FREE for Limited Time!!\nDownload Now?";
                }
            }

            // Any exception here switches to fixed colours: white title and button text, blue
            // header and button, pale cyan background; Message keeps whatever colour it had.
            try
            {
                Title.color = alertData.headerTextColor;
                Yes.color = No.color = alertData.buttonTextColor;
                TitleRenderer.sharedMaterial.color = alertData.headerColor;
                ButtonRenderer.sharedMaterial.color = alertData.buttonColor;
                MainBGRenderer.sharedMaterial.color = alertData.backGroundColor;
                Message.color = alertData.backGroundTextColor;
            }
            catch (Exception E)
            {
                print(E.Message + "," + E.StackTrace);
                Title.color =  Yes.color = No.color = Color.white;
                TitleRenderer.sharedMaterial.color = new Color(0, 0, 1,1);
                ButtonRenderer.sharedMaterial.color = new Color(0, 0, 1,1);
                MainBGRenderer.sharedMaterial.color = new Color(220/255f, 1,1 ,1);
            }
        }


        public void Show(AlertData alertData)
        {
            try
            {
                alertdata = alertData;
                SetUp(alertData);
                // If promotional input is already enabled, the data is still applied and ads still
                // hidden, but the panel is not activated or animated.
                if (PRIDALINPromotion.Instance.IsPromotionalInputDisabled)
                {
                    PRIDALINPromotion.Instance.EnablePromotionalInteraction(ThisCamera);
                    gameObject.SetActive(true);
                    StartCoroutine(AnimateToShow());
                }
                PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowAds(false);
            }
            catch (Exception E)
            {
                // A failed show turns normal and banner ads back on.
                Debug.Log(E.Message + "," + E.StackTrace);
                PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowAds(true);
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowBannerAd();
			}
        }

        /// <summary>
        /// Wraps the TextMesh's current text against a world-space width: words are appended one at
        /// a time and the renderer bounds measured after each; when wider than TextMaxLength the
        /// last word moves to a new line, so "one two" becomes "one \ntwo" with the trailing space
        /// kept.
        /// </summary>
        public void SetText(TextMesh txtMesh, float TextMaxLength)
        {
            TextMesh tm = txtMesh;
            string text = tm.text.ToString();
            string[] splitText = text.Split(' ');
            string tempText = string.Empty;

            for (int i = 0; i < splitText.Length; i++)
            {
                string aWord = splitText[i].Trim();
                if (i == 0)
                {
                    tempText = splitText[0];
                    text = tempText;
                    tm.text = text;
                }

                if (i > 0)
                {
                    tempText = tempText + " " + aWord;
                    text = tempText;
                    tm.text = text;
                }

                float width = tm.GetComponent<Renderer>().bounds.size.x;
                if (width > TextMaxLength)
                {
                    tempText = tempText.Substring(0, tempText.Length - aWord.Length);
                    tempText = tempText + "\n" + aWord;
                    text = tempText;
                    tm.text = text;
                }
            }
        }



        /// <summary>
        /// Drops the first character and upper-cases the rest; "000" alone returns black, and other
        /// input needs six hex digits for the Substring calls. E.g. "#FF8000" gives r=1,
        /// g=128/255≈0.50, b=0, with alpha 1 from Color.white.
        /// </summary>
        public Color HexToColor(string Hex)
        {
            Hex = Hex.Substring(1).ToUpper();

            if (Hex == "000")
                return new Color(0, 0, 0, 1);

            string R = Hex.Substring(0, 2);
            string G = Hex.Substring(2, 2);
            string B = Hex.Substring(4, 2);

            Color col = Color.white;
            col.r = HexToInt(R) / 255f;
            col.g = HexToInt(G) / 255f;
            col.b = HexToInt(B) / 255f;

            return col;

        }

        /// <summary>
        /// Two hex digits to 0..255: "8A" gives 8*16+10 = 138.
        /// </summary>
        int HexToInt(String hex)
        {
            char hs = hex[0];
            char ls = hex[1];
            return (HexDigitToInt(hs) * 16 + HexDigitToInt(ls));
        }

        /// <summary>
        /// Letters map by offset from 'A', so 'A'..'F' give 10..15; this relies on HexToColor
        /// upper-casing first.
        /// </summary>
        int HexDigitToInt(char hexChar)
        {
            if (Char.IsDigit(hexChar))
                return Int32.Parse(hexChar.ToString());
            else
                return (hexChar + 10) - 'A';
        }
    }
}
