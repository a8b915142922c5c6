/*
 * Numbers device kinds from 1; no member has value 0.
 */
namespace PRIDALIN
{
	public enum PRIDALINDeviceType
	{
		IOS = 1,
		Android,
		Blackberry
	}
}
