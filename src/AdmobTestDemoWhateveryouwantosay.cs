using UnityEngine;

/// <summary>
/// Sample of the PRIDALINAdmanager calls. It listens to interstitial events only while enabled.
/// </summary>
public class AdmobTestDemoWhateveryouwantosay : MonoBehaviour
{
    void OnEnable()
    {

        PRIDALIN.Ads.PRIDALINAdmanager.Instance.onInterstitialAdClosed += onInterstitialAdClosed;
        PRIDALIN.Ads.PRIDALINAdmanager.Instance.onInterstitialAdWillShow += onInterstitialAdWillShow;
    }
    void OnDisable()
    {

        // Unsubscribing here keeps the manager from calling handlers on a disabled or destroyed
        // object.
        PRIDALIN.Ads.PRIDALINAdmanager.Instance.onInterstitialAdClosed -= onInterstitialAdClosed;
        PRIDALIN.Ads.PRIDALINAdmanager.Instance.onInterstitialAdWillShow -= onInterstitialAdWillShow;
    }
    void onInterstitialAdClosed()
    {
    }
    void onInterstitialAdWillShow()
    {
    }


    /// <summary>
    /// These calls are for reference only; nothing in this class calls this method.
    /// </summary>
    void SyntaxDemos()
    {
        //To Show Admob.. 
        PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowAds(true);
        //To Hide Admob..  
        PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowAds(false);


        //To show interstitial
        PRIDALIN.Ads.PRIDALINAdmanager.Instance.StartInterstitial();

        //Checking if player purchased ads inApp
        bool a = PRIDALIN.Ads.PRIDALINAdmanager.Instance.IsAdRemoved;

        //To set Ad is removed- Purchased ads inApp mode 
        PRIDALIN.Ads.PRIDALINAdmanager.Instance.SetAdIsRemoved();
    }
}
