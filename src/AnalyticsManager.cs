/*
 * Sends custom analytics events through the DevToDev Analytics API: a "DayStats" snapshot built
 * from GameData, plus events for ads shown, skipped or finished and for the no-ads button. Init
 * must run before SetData, because SetData writes into the shared dataUpdate parameter object,
 * which stays null until Init creates it. The same parameter object is reused on every SetData
 * call instead of being rebuilt.
 */
using System;
using System.Linq;
using DevToDev;
using UnityEngine;

public static class AnalyticsManager
{
    private static CustomEventParams dataUpdate;

    private static readonly string statsEventName = "DayStats";

    private static readonly string adsShownEventName = "Ads Shown";
    private static readonly string adsSkipedEventName = "Ads Skiped";
    private static readonly string adsFinishedEventName = "Ads Finished";

    private static readonly string noAdsButtonClicked =  "No Ads Button Clicked";

    public static void Init()
    {
        dataUpdate = new CustomEventParams();
    }

    public static void SetData(GameData data)
    {
        dataUpdate.AddParam("days", data.days);
        dataUpdate.AddParam("machines", data.availbleItems.machines.Count);
        dataUpdate.AddParam("money", data.money);
        // Counts only the true entries, so three purchased upgrades out of ten slots report 3.
        dataUpdate.AddParam("house upgrades", data.houseUpgrades.Count(x => x));
        dataUpdate.AddParam("mood", data.mainMood);
        dataUpdate.AddParam("qualifiction", data.qualification);
        dataUpdate.AddParam("game complete count", data.Scores.Count);
        
        Analytics.CustomEvent(statsEventName, dataUpdate);
    }
    
    public static void AdsShown()
    {
        Analytics.CustomEvent(adsShownEventName);
    }
    
    public static void AdsFinished(UnityEngine.Monetization.ShowResult result)
    {
        // Any other result, such as a failed ad, sends no event.
        switch (result)
        {
            case UnityEngine.Monetization.ShowResult.Skipped:
                Analytics.CustomEvent(adsSkipedEventName);
                break;
            case UnityEngine.Monetization.ShowResult.Finished:
                Analytics.CustomEvent(adsFinishedEventName);
                break;
        }
    }

    public static void NoAdsButtonClicked()
    {
        Analytics.CustomEvent(noAdsButtonClicked);
    }
    
}
