/*
 * Wraps Unity Ads Monetization as a component: the first instance becomes the shared static
 * instance and persists across scene loads, and later ones destroy their GameObject. When the
 * game's ads setting is on, Start initializes the SDK. ShowAd polls until the placement is ready,
 * shows it with a finish callback, and reports the showing and its result to AnalyticsManager.
 */
using UnityEngine;
using UnityEngine.Monetization;
using System.Collections;

public class UnityAds : MonoBehaviour
{
    public delegate void Action();

    public const string gameID = "UNITY_ADS_GAME_ID";
    public static event Action CompleteLevel;

    private bool testMode = false;

    /// <summary>
    /// This is the placement that ShowAd shows and PlacementIsShowed checks.
    /// </summary>
    public string placementId = "video";

    public static UnityAds instance = null;

    void Start()
    {
        
        //if there is not instance already
        if (instance == null)

            //set instance to this
            instance = this;

        //if instance already exists
        else if (instance != this)

            //then destroy this
            Destroy(gameObject);

        //makes this game object not get destroyed when loading scenes
        DontDestroyOnLoad(gameObject);

        // Initialization runs only when ads are enabled, Monetization is supported and it is not
        // yet initialized.
        if (GlobalGameController.instance.GetAdsEnabled())
        {
            //initilize game
            if (Monetization.isSupported && !Monetization.isInitialized)
            {
                Monetization.Initialize(gameID, testMode);
            }

            Debug.Log("Monetization Initialize?: " + Monetization.isInitialized);
            Debug.Log("Monetization isSupported?: " + Monetization.isSupported);
        }

    }
    
    public void ShowAd()
    {
        Debug.Log("Try to show ad");
        if (GlobalGameController.instance.GetAdsEnabled())
        {
            //start showing ad on start
            StartCoroutine(ShowAdWhenReady());
        }

    }

    IEnumerator ShowAdWhenReady()
    {
        Debug.Log("Monetization Initialize?: " + Monetization.isInitialized);
        Debug.Log("Monetization isSupported?: " + Monetization.isSupported);
        Debug.Log("Monetization IsReady?: " + Monetization.IsReady(placementId));
        Debug.Log("Monetization testMode?: " + testMode);


        // Readiness is polled every quarter second with no time limit.
        while (!Monetization.IsReady(placementId))
        {
            yield return new WaitForSeconds(0.25f);
        }

        ShowAdCallbacks options = new ShowAdCallbacks();
        options.finishCallback = HandleShowResult;

        // The content is shown only if it is a ShowAdPlacementContent; otherwise nothing is shown
        // and no analytics event is sent.
        var ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent; 

        Debug.Log("Monetization.GetPlacementContent("+placementId+")?: " + ad);

        if (ad != null) 
        {
            Debug.Log("Show ad");
            ad.Show(options);
            AnalyticsManager.AdsShown();
        }
    }
    
    void HandleShowResult(ShowResult result)
    {
        //Post ad shown analytics
        AnalyticsManager.AdsFinished(result);

        // Results are only logged here; nothing in this class grants a reward.
        switch (result)
        {
            case ShowResult.Finished:
                //ad successfully viewed
                Debug.Log("The player watched the video – REWARD.");
                break;
            case ShowResult.Skipped:
                //ad was skipped before reaching the end
                Debug.Log("The player skipped the video – DO NOT REWARD!");
                break;
            case ShowResult.Failed:
                //ad failed, usually due to device/network failure
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    /// <summary>
    /// True only while the placement's current content is a show-ad content that is being shown.
    /// </summary>
    public bool PlacementIsShowed() 
    {
        var ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;
        return ad != null && ad.showing;
    }
}
