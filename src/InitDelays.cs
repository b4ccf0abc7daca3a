/*
 * Copies each service's start-up delay in seconds from inspector fields into statics during Awake.
 * Ad and AnalyticsManager read them in their Start methods, which Unity runs after the Awakes of a
 * loaded scene.
 */
using UnityEngine;

public class InitDelays : MonoBehaviour {


    public float AdMobDelay;
    public float InterstitialAd;
    public float BannerAd;
    public float IAP;
    public float Facebook;
    public float GooglePlayServices;
    public float GoogleAnalytics;

    static public float AdMob_Delay;
    static public float InterstitialAd_Delay;
    static public float BannerAd_Delay;
    static public float IAP_Delay;
    static public float Facebook_Delay;
    static public float GooglePlayServices_Delay;
    static public float GoogleAnalytics_Delay;

    /// <summary>
    /// Without this component in the scene the statics stay 0, and the Invoke calls that read them
    /// use zero delay.
    /// </summary>
    private void Awake() {
        AdMob_Delay = AdMobDelay;
        InterstitialAd_Delay = InterstitialAd;
        BannerAd_Delay = BannerAd;
        IAP_Delay = IAP;
        Facebook_Delay = Facebook;
        GooglePlayServices_Delay = GooglePlayServices;
        GoogleAnalytics_Delay = GoogleAnalytics;
    }
}
