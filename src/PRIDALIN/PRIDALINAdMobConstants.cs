namespace PRIDALIN
{
	public class PRIDALINAdMobConstants
	{
		/// <summary>
		/// Set on the studio's own test devices, where PRIDALINPromotion asks the local web service.
		/// </summary>
		public static bool isPRIDALINStoreInstalled = false;
	}
}
