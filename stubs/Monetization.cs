// Stand-in for the Unity Ads plug-in (UnityEngine.Monetization); only the members the game calls. No ad network:
// initialising makes placements ready, and a shown video reports Finished at once.
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
    public enum ShowResult { Failed, Skipped, Finished }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class ShowAdCallbacks
    {
        public ShowAdFinishCallback finishCallback;
    }

    public class PlacementContent
    {
        internal PlacementContent(string placementId) { this.placementId = placementId; }
        internal readonly string placementId;
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        internal ShowAdPlacementContent(string placementId) : base(placementId) { }

        public bool showing { get; private set; }

        public void Show(ShowAdCallbacks options)
        {
            showing = true;
            Debug.Log("Ad placement '" + placementId + "' shown");
            showing = false;
            options?.finishCallback?.Invoke(ShowResult.Finished);
        }
    }

    public static class Monetization
    {
        static readonly Dictionary<string, ShowAdPlacementContent> placements = new Dictionary<string, ShowAdPlacementContent>();

        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

        public static bool IsReady(string placementId) => isInitialized;

        public static PlacementContent GetPlacementContent(string placementId)
        {
            if (!isInitialized) return null;
            if (!placements.TryGetValue(placementId, out var content))
                placements[placementId] = content = new ShowAdPlacementContent(placementId);
            return content;
        }
    }
}
