namespace PRIDALIN.Promotion
{
	/// <summary>
	/// The in-house interstitial: a double popup on its own camera, closed by back.
	/// </summary>
	public class PRIDALINInterstitialAd : PRIDALINDoublePopup
	{
		public static new PRIDALINInterstitialAd Instance;

		protected override void Start()
		{
			Instance = this;
			Keep();
		}

		public void ClosePRIDALINInterstitial()
		{
			Close();
		}
	}
}
