using UnityEngine;
using System.Collections;
using PRIDALIN.Ads;
using PRIDALIN.Animation;

namespace PRIDALIN.Promotion
{
    public class PRIDALINImagePopUp : PRIDALINSingleton<PRIDALINImagePopUp>
    {
        #region Variables
        Material ImageBGMaterial;
        Camera ThisCamera;
        Transform CommonParent;
        Transform PRIDALINImagePopup_CloseButton;
        Transform ImageBG;
        public bool isVisible;
        [HideInInspector]
        public PRIDALINPromotionElement currentElement;
        public string urlToOpen;
        bool canInteract = true;
        #endregion
        #region gl
        // Use this for initialization
        void Start()
        {
            PRIDALINHandling.MakeChildOfPRIDALIN(transform);
            DontDestroyOnLoad(gameObject);
            ThisCamera = transform.FindChild("PRIDALINImagePopup_Camera").GetComponent<Camera>();
            CommonParent = transform.FindChild("CommonParent");
            ImageBG = CommonParent.FindChild("PRIDALINImagePopup_ImageBG");
            PRIDALINImagePopup_CloseButton = CommonParent.FindChild("PRIDALINImagePopup_CloseButton");
            ImageBGMaterial = new Material(Shader.Find("Unlit/Transparent"));
            ImageBG.GetComponent<Renderer>().sharedMaterial = ImageBGMaterial;
            gameObject.SetActive(false);
        }
        public void Init()
        {

        }
        /// <summary>
        /// Forgets the element an earlier promotion response assigned.
        /// </summary>
        public void Empty()
        {
            currentElement = null;
        }
        #endregion
       public ImagePopUpData pdata;
        public void Show(ImagePopUpData data)
        {
            pdata = data;
            if (PRIDALINPromotion.Instance.IsPromotionalInputDisabled)
            {
                if (currentElement != null)
                {

                    PRIDALINPromotion.Instance.EnablePromotionalInteraction(ThisCamera);
                    gameObject.SetActive(true);
                    isVisible = true;
                    StartCoroutine(ShowActual(data));
                }
            }
        }
				#if iProAudioSystem
				GameObject ____PreviousAudio;
				#endif
        IEnumerator ShowActual(ImagePopUpData data)
        {
					#if iProAudioSystem
						____PreviousAudio=PRIDALIN_AudioSystem.AudioSystem.Instance.BGAudio;
						PRIDALIN_AudioSystem.AudioSystem.Instance.BGAudio=null;
					#endif
            ImageBGMaterial.mainTexture = data.textures[data.counter];
            urlToOpen = data.urls[data.counter];
            float height = 1;
            float width = (float)data.textures[data.counter].width / (float)data.textures[data.counter].height;
            float tempH = height;
            float tempW = width;
            float maxWidth = 10 * ((float)Screen.width / (float)Screen.height) * 0.95f;
            float maxHeight = 10 - 0.5f;
            float hstep = 0.1f;
            float wstep = 0.1f * width;
            do
            {
                height = tempH;
                width = tempW;
                tempH += hstep;
                tempW += wstep;
            } while (tempH < maxHeight && tempW < maxWidth);


            ImageBG.localScale = new Vector3(width, height, 1);
            PRIDALINImagePopup_CloseButton.localPosition = new Vector3(width * 0.5f - PRIDALINImagePopup_CloseButton.localScale.x,
                height * 0.5f - PRIDALINImagePopup_CloseButton.localScale.y, PRIDALINImagePopup_CloseButton.localPosition.z);
            canInteract = false;
            PRIDALINSingleton<PRIDALINSmoothAnimation>.Instance.Animate(CommonParent, new Vector3(0, 15, -1.651632f), new Vector3(0, 0, -1.651632f), 10, 0);
            yield return new WaitForSeconds(1f);
            canInteract = true;
            data.counter = (data.counter + 1) % data.textures.Count;
        }
        public void Action()
        {
            Application.OpenURL(urlToOpen);
            Close();

        }
        public void Close()
        {
            if (canInteract)
            {
                StartCoroutine(ActualClose());
                isVisible = false;
            }
        }
        IEnumerator ActualClose()
        {
            canInteract = false;
            PRIDALINSingleton<PRIDALINSmoothAnimation>.Instance.Animate(CommonParent, new Vector3(0, 0, -1.651632f), new Vector3(0, 15, -1.651632f), 10, 0);
            yield return new WaitForSeconds(1f);
            canInteract = true;
            PRIDALINPromotion.Instance.DisablePromotionInteraction();
            PRIDALINAdmanager.Instance.ShowBannerAd();
            gameObject.SetActive(false);
					#if iProAudioSystem
						PRIDALIN_AudioSystem.AudioSystem.Instance.BGAudio=____PreviousAudio;
						
					#endif
        }

    }
}
