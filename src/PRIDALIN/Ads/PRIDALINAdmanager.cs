using UnityEngine;

namespace PRIDALIN.Ads
{
	/// <summary>
	/// Banner and interstitial ads through the studio's Java ad plugin (AdMobController). ShowAds(false)
	/// holds the ads back while a popup is shown; once the ads are removed by purchase, which is kept
	/// across runs, no banner or interstitial shows.
	/// </summary>
	public class PRIDALINAdmanager : PRIDALINSingleton<PRIDALINAdmanager>
	{
		const string AdRemovedKey = "PRIDALINAdRemoved";

		public delegate void InterstitialEvent();
		public InterstitialEvent onInterstitialAdWillShow;
		public InterstitialEvent onInterstitialAdClosed;

		bool showAds = true;

		void Awake()
		{
			PRIDALINHandling.MakeChildOfPRIDALIN(transform);
		}

		public bool IsAdRemoved
		{
			get
			{
				int removed;
				return PlayerPrefsX.GetInt(AdRemovedKey, out removed) && removed == 1;
			}
		}

		public void SetAdIsRemoved()
		{
			PlayerPrefsX.SetInt(AdRemovedKey, 1);
			PlayerPrefsX.Save();
			HideBannerAd();
		}

		public void ShowAds(bool show)
		{
			showAds = show;
			if (show)
			{
				ShowBannerAd();
			}
			else
			{
				HideBannerAd();
			}
		}

		public void ShowBannerAd()
		{
			if (showAds && !IsAdRemoved)
			{
				AdMobController.mainObject.Call("ShowBanner");
			}
		}

		public void HideBannerAd()
		{
			AdMobController.mainObject.Call("HideBanner");
		}

		/// <summary>
		/// The plugin reports the interstitial back to this object by name.
		/// </summary>
		public void StartInterstitial()
		{
			if (showAds && !IsAdRemoved)
			{
				AdMobController.mainObject.Call("ShowInterstitial", gameObject.name);
			}
		}

		void OnInterstitialAdWillShow()
		{
			if (onInterstitialAdWillShow != null)
			{
				onInterstitialAdWillShow();
			}
		}

		void OnInterstitialAdClosed()
		{
			if (onInterstitialAdClosed != null)
			{
				onInterstitialAdClosed();
			}
		}

		public string AdmobIDsToString()
		{
			AdmobIDs ids = AdMobController.GetAdmobIDs();
			return "Banner: " + ids.BannerID + "\nInterstitial: " + ids.InterstitialID;
		}
	}
}
