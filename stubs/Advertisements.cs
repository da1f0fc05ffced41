// Stand-in for the Unity Ads service, not the service: no ad is fetched or shown. Show prints the placement
// and the result, then hands the result to the callback.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // Only a test's own call changes these, to drive UnityAds's branches.
        public static bool StandInReady = true;
        public static ShowResult StandInResult = ShowResult.Finished;

        public static bool IsReady(string placementId) => StandInReady;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine($"ad {placementId}: {StandInResult}");
            showOptions.resultCallback(StandInResult);
        }
    }
}
