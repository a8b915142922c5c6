using UnityEngine;
using PRIDALIN.Ads;

namespace PRIDALIN.Promotion
{
	/// <summary>
	/// Shows two games' names and images over the game, with promotion input on its own camera.
	/// </summary>
	public class PRIDALINDoublePopup : MonoBehaviour
	{
		public static PRIDALINDoublePopup Instance;
		public Camera ThisCamera;
		public TextMesh[] GameNames;
		public Renderer[] GameImages;

		protected virtual void Start()
		{
			Instance = this;
			Keep();
		}

		protected void Keep()
		{
			PRIDALINHandling.MakeChildOfPRIDALIN(transform);
			DontDestroyOnLoad(gameObject);
			gameObject.SetActive(false);
		}

		public void Show(DoublePopupData data)
		{
			if (PRIDALINPromotion.Instance.IsPromotionalInputDisabled)
			{
				for (int i = 0; i < GameNames.Length && i < data.elements.Count; i++)
				{
					GameNames[i].text = data.elements[i].GameName;
					GameImages[i].sharedMaterial.mainTexture = data.elements[i].ImageLogo_Texture;
				}
				PRIDALINPromotion.Instance.EnablePromotionalInteraction(ThisCamera);
				PRIDALINAdmanager.Instance.ShowAds(false);
				gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Back sends Close to the popup and calls it too; only the first call while shown closes it.
		/// </summary>
		public void Close()
		{
			if (gameObject.activeSelf)
			{
				PRIDALINPromotion.Instance.DisablePromotionInteraction();
				PRIDALINAdmanager.Instance.ShowAds(true);
				PRIDALINAdmanager.Instance.ShowBannerAd();
				gameObject.SetActive(false);
			}
		}
	}
}
