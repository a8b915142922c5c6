using UnityEngine;


public class AdMobController{

	public const string CLASSNAME = "com.eltetix.aisplugin.PRIDALINAdMobManagement";
	static AndroidJavaObject m_mainObject = null;

	
	
	public static AndroidJavaObject mainObject {
		get {
			// A single Java object is created lazily and reused for every later call.
			if (m_mainObject == null) {
				m_mainObject = new AndroidJavaObject(CLASSNAME);
			}
			return m_mainObject;
		}
	}
	
	public static string GetAdmobIDsBridge()
	{
		//NOTE!!! AdMob IDs are supposed to be encrypted and reconstructed in a way,
		//but since every game usually has this done, it is the client's job to make it hard to steal ids.
		
		return mainObject.CallStatic<string>("GetAdmobIDs");
	}
	
	public static AdmobIDs GetAdmobIDs()
	{
		AdmobIDs returned=new AdmobIDs();
		// The bridge returns the banner id and the interstitial id separated by a newline. With
		// fewer than two lines, the index below throws.
		string[] fetchedItems = GetAdmobIDsBridge().Split('\n');
		returned.BannerID = fetchedItems[0];
        returned.InterstitialID = fetchedItems[1];
		return returned;
	}
}
