/*
 * Keeps one AdMob interstitial loaded for the app: it is created after the first scene loads,
 * shown on request, and replaced with a freshly loaded one each time the player closes it.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public static class GoogleAdManager 
{
    static readonly string levelCompletedAdId = "ca-app-pub-0000000000000000/0000000000";
    static readonly string appMobileAdsID = "ca-app-pub-0000000000000000~0000000000";
    static InterstitialAd ad;

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        static void Init()
    {
        MobileAds.Initialize(appMobileAdsID);
        RequestAds();
    }

    public static void ShowAd() 
    {
        // A call made while the ad is still loading does nothing and reports nothing to analytics.
        if (ad.IsLoaded())
        {
            ad.Show();
            AnalyticsManager.AdsShown();
        }
    }
    
    static void RequestAds()
    {
        ad = new InterstitialAd(levelCompletedAdId);
        AdRequest request = new AdRequest.Builder().Build();
        ad.LoadAd(request);
        ad.OnAdClosed += Ad_OnAdClosed;
    }

    static void Ad_OnAdClosed(System.Object sender, System.EventArgs e)
    {
        // The closed ad is released before the next one is made.
        ad.OnAdClosed -= Ad_OnAdClosed;
        ad.Destroy();
        RequestAds();
    }
    
}
