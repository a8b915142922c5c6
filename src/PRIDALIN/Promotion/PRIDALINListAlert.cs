/*
 * Holds a list of promotion elements and shows it as a popup with its own camera. While open, it
 * takes over promotion input and hides ads, and it gives both back when closed.
 */
using UnityEngine;
using System.Collections.Generic;
namespace PRIDALIN.Promotion
{
    public class PRIDALINListAlert :MonoBehaviour
    {
        public static PRIDALINListAlert Instance;
        Camera PRIDALINListAlertCamera;
        public List<PRIDALINPromotionElement> ListAlertElements=new List<PRIDALINPromotionElement>();
		#region gl
		// Use this for initialization
		void Start () {
            PRIDALINHandling.MakeChildOfPRIDALIN(transform);
            Instance = this;
            Init();
            // Starts hidden until Show is called.
            gameObject.SetActive(false);
        }
        void Init()
        {
            PRIDALINListAlertCamera = transform.FindChild("PRIDALINListAlertCamera").GetComponent<Camera>();
        }
        /// <summary>
        /// Stores the caller's list itself rather than a copy, so later changes the caller makes to
        /// it show here.
        /// </summary>
        public void Assign(List<PRIDALINPromotionElement> o)
        {
            ListAlertElements = o;
        }
        
        public void Show()
        {
            // Opens only when no other promotion view holds input; otherwise the call does
            // nothing.
            if (PRIDALINPromotion.Instance.IsPromotionalInputDisabled)
            {		
                PRIDALINPromotion.Instance.EnablePromotionalInteraction(PRIDALINListAlertCamera);
                PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowAds(false);
                gameObject.SetActive(true);
            }
        }
        public void Close()
        {
            PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowAds(true);
            gameObject.SetActive(false);
            PRIDALINPromotion.Instance.DisablePromotionInteraction();
            
        }
        #endregion gl
    }
}
