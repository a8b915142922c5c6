/*
 * Lazily loads the package identifier from the Resources text asset "Bundle" and caches it.
 * SharingLink prefixes the identifier with the market details scheme.
 */
namespace PRIDALIN
{
	using UnityEngine;

	public class PRIDALINPromotionContants
	{
	
		static string _bundleID  = null;
		public static string bundleID {
			get {
				if (_bundleID == null) {
					string bundlePath = "Bundle";
					TextAsset textAss = Resources.Load<TextAsset> (bundlePath);
					if (textAss == null)
						return "lol";
					_bundleID = textAss.text;
					Debug.Log (_bundleID);
					Resources.UnloadAsset (textAss);
				}
				return _bundleID;
				
			}
		}
		public  static string SharingLink {
			get {
				string bundle = bundleID;
				return "market://details?id=" + bundle;
			}
		}
	}
}
