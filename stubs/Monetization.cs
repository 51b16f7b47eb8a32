// Stand-in for the Unity Ads plug-in (UnityEngine.Monetization); only the members the game calls. No ad network:
// initialising makes placements ready, and a shown video reports Finished at once.
namespace UnityEngine.Monetization
{
    public enum ShowResult { Failed, Skipped, Finished }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class ShowAdCallbacks
    {
        public ShowAdFinishCallback finishCallback;
    }

    public class PlacementContent { }

    public class ShowAdPlacementContent : PlacementContent
    {
        readonly string placementId;
        internal ShowAdPlacementContent(string placementId) { this.placementId = placementId; }

        // A show ends within Show, watched to the end, so a placement is never seen showing.
        public bool showing => false;
        public void Show(ShowAdCallbacks options)
        {
            Debug.Log("Ad placement '" + placementId + "' shown");
            options?.finishCallback?.Invoke(ShowResult.Finished);
        }
    }

    public static class Monetization
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

        public static bool IsReady(string placementId) => isInitialized;

        public static PlacementContent GetPlacementContent(string placementId) => isInitialized ? new ShowAdPlacementContent(placementId) : null;
    }
}
