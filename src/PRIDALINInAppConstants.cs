using UnityEngine;

public class PRIDALINInAppConstants
{

    /// <summary>
    /// Both names hold the same no-ads product ID.
    /// </summary>
    public const string ads = "com.eltetix.dragonfighterclash.ads";//This holds products to be suceptible for no ads
    //Note this const needs to be put in inapppurchase section of unity services
    public const string Ads = "com.eltetix.dragonfighterclash.ads";//This holds products to be suceptible for no ads
    //Note this const needs to be put in inapppurchase section of unity services

}
