/// <summary>
/// The AdMob ids the Java ad plugin gives, as AdMobController.GetAdmobIDs splits them.
/// </summary>
public class AdmobIDs
{
	public string BannerID;
	public string InterstitialID;
}
