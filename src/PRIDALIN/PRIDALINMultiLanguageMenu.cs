using UnityEngine;
using System.Collections;
namespace PRIDALIN
{
    public class PRIDALINMultiLanguageMenu:MonoBehaviour
    {
        #region Variables
        public Transform[] LanguageBtns;
        Transform[] LanguageBtnsSortedByEnum;
        public static PRIDALINMultiLanguageMenu Instance;
        public GameObject LandscapeClose;
        public GameObject PortraitClose;
        public PatchUnsupportedLanguages patchUnsupportedLanguages;
        Transform Content;
        Vector3 BlackBGIdealPos=new Vector3(-999,0,0);
        Transform BlackBG;
        Vector3 ContentIdealScale=new Vector3(-999, 0, 0);
        bool canClose;
        Camera ThisCamera;
        Transform Frame;
        public PRIDALINAnimationCurve animCurve;
        #endregion
        #region Unity Methods
        void Start()
        {
            DontDestroyOnLoad(gameObject);
            PRIDALINHandling.MakeChildOfPRIDALIN(transform);
            patchUnsupportedLanguages.Patch();
            transform.position = new Vector3(-9999, 9999, -9999);
            Instance = this;
            ThisCamera = transform.FindChild("MultiLanguageMenuCamera").GetComponent<Camera>();
            BlackBG = transform.FindChild("BG");
            Content = transform.FindChild("Content");
            Frame= Content.FindChild("Btns").FindChild("_Frame");
            LanguageBtnsSortedByEnum = new Transform[50];
            bool LandscapeMode = false;
            if (Screen.width > Screen.height)
            {
                LandscapeMode = true;
                if (ScreenX.aspectRatio > 1.3334f)
                {
                    Content.localScale *= 1.212817f;
                }
            }
            if (LandscapeMode)
            {
                Content.eulerAngles = new Vector3(0, 0, -90);
                Frame.eulerAngles = Vector3.zero;
            }
            LandscapeClose.SetActive(LandscapeMode);
            PortraitClose.SetActive(!LandscapeMode);
            for (int i=0;i<LanguageBtns.Length;i++)
            {
                if (LandscapeMode)
                {
                    LanguageBtns[i].eulerAngles = Vector3.zero;
                }
                LanguageBtnsSortedByEnum[IndexOfEnumFromName(LanguageBtns[i].name)] = LanguageBtns[i];
            }


            for (int i = 0; i < LanguageBtnsSortedByEnum.Length; i++)
            {
                if (LanguageBtnsSortedByEnum[i])
                {
                    LanguageBtnsSortedByEnum[i].name = LanguageBtnsSortedByEnum[i].name + "$" + i;
                }
            }

            gameObject.SetActive(false);
        }

        int IndexOfEnumFromName(string _name)
        {
            _name = _name.Replace("Language_L_", string.Empty);
            PRIDALINLocalizationController.Language[] available = new PRIDALINLocalizationController.Language[] {PRIDALINLocalizationController.Language.Arabic,
                PRIDALINLocalizationController.Language.Chinese,PRIDALINLocalizationController.Language.Dutch,
                PRIDALINLocalizationController.Language.English,PRIDALINLocalizationController.Language.French,
                PRIDALINLocalizationController.Language.German,PRIDALINLocalizationController.Language.Hindi,
                PRIDALINLocalizationController.Language.Japanese,PRIDALINLocalizationController.Language.Korean,
                PRIDALINLocalizationController.Language.Russian,PRIDALINLocalizationController.Language.Spanish
            };
            for (int i = 0; i < available.Length; i++)
            {
                if (available[i].ToString() == _name)
                {
                    int ret = (int)available[i];
                    available = null;
                    System.GC.Collect();
                    return ret;
                }
            }
            return 0;
        }

        #endregion
        #region Global Methods
        public void Show()
        {
            # if Ultra_G18_C
            return;
            # endif
            if (Promotion.PRIDALINPromotion.Instance.IsPromotionalInputDisabled)
            {
                Promotion.PRIDALINPromotion.Instance.EnablePromotionalInteraction(ThisCamera);
                InputX.enabled = false;
                ActualShow();
            }
        }
        void ActualShow()
        {
            if (BlackBGIdealPos.x == -999)
            {
                BlackBGIdealPos = BlackBG.localPosition;
                ContentIdealScale = Content.localScale;
            }
            Vector3 realBlackBGIdealPos = BlackBGIdealPos;
            Vector3 realContentIdealScale = ContentIdealScale;
            BlackBG.localPosition = realBlackBGIdealPos-Vector3.up*20;
            Content.localScale = Vector3.zero;
            gameObject.SetActive(true);
            Animation2D.DoAnimate(BlackBG, realBlackBGIdealPos, Animation2D.AnimationMode.LocalPosition, false, 0, animCurve, 0.5f, Vector3.one);
            Animation2D.DoAnimate(Content, realContentIdealScale, Animation2D.AnimationMode.LocalScale, false, 0.6f, animCurve, 0.5f, Vector3.one);
            Invoke("SetLanguage", 1);
            Invoke("EnableClose", 0.6f);
        }
        void EnableClose()
        {
            canClose = true;
        }
        public void ProcessInput(Transform _transform)
        {
            # if Ultra_G18_C
            return;
            # endif
            string name = _transform.name;
            if (name.Contains("Language_L_"))
            {
                int indexOfEnum = int.Parse(name.Split('$')[1]);
                PRIDALINLocalizationController.SetSelectedLanguage((PRIDALINLocalizationController.Language)indexOfEnum);
                SetLanguage();
            }
            else if (name.CompareTo("Language_CloseBtn") == 0)
            {
                Close();
            }
        }
        void SetLanguage()
        {
            PRIDALINLocalizationController.Language PreviousLanguage = PRIDALINLocalizationController.GetSelectedLanguage;
            if (LanguageBtnsSortedByEnum != null && Frame)
            {
                Transform T = LanguageBtnsSortedByEnum[((int)PreviousLanguage)];
                Frame.position = T.position;
                Vector3 TLocalScale = T.localScale;
                Frame.localScale = TLocalScale * 1.2f;
            }
        }
        void Close()
        {
            if (canClose)
            {
                canClose = false;
                StartCoroutine(CloseActual());
            }
        }
        IEnumerator CloseActual()
        {
            Vector3 oldPos = BlackBG.localPosition;
            Vector3 oldScale = Content.localScale;
            gameObject.SetActive(true);
            Animation2D.DoAnimate(BlackBG, oldPos - Vector3.up * 20f, Animation2D.AnimationMode.LocalPosition, false, 0.6f, animCurve, 0.5f, Vector3.one);
            Animation2D.DoAnimate(Content, Vector3.zero, Animation2D.AnimationMode.LocalScale, false, 0, animCurve, 0.5f, Vector3.one);
            yield return new WaitForSeconds(1.2f);
            gameObject.SetActive(false);
            BlackBG.localPosition = BlackBGIdealPos;
            Content.localScale = ContentIdealScale;
            PRIDALIN.Promotion.PRIDALINPromotion.Instance.DisablePromotionInteraction();
            InputX.enabled = true;
        }
        #endregion
    }
}
