/*
 * Shows Unity Ads through the Advertisement API using placement ids for plain and rewarded video,
 * and reports neither as ready while an ad is being shown. Only a finished ad runs the stored
 * FinalizeAd callback; skipped or failed results drop it.
 */
using UnityEngine.Advertisements;

public class UnityAds : AdsProviderBase
{
    private const string RewardedVideoId = "rewardedVideo";
    private const string VideoId = "video";

    public UnityAds()
    {

    }

    public override void ShowVideoAd()
    {
        // When no ad is ready, the pending callback is dropped rather than kept for a later ad.
        if (!IsVideoAdReady())
        {
            FinalizeAd = null;
            return;
        }

        IsBeingShown = true;
        Advertisement.Show(VideoId, new ShowOptions() { resultCallback = HandleShowResult });
    }

    public override bool IsRewardedVideoAdReady()
    {
        return Advertisement.IsReady(RewardedVideoId) && !IsBeingShown;
    }

    public override bool IsVideoAdReady()
    {
        return Advertisement.IsReady(VideoId) && !IsBeingShown;
    }

    private void HandleShowResult(ShowResult result)
    {
        // Cleared before the switch so readiness can return whatever the result.
        IsBeingShown = false;

        switch (result)
        {
            case ShowResult.Finished:
                {
                    OnFinalizeAd();
                    break;
                }
            case ShowResult.Skipped:
                {
                    FinalizeAd = null;
                    break;
                }
            case ShowResult.Failed:
                {
                    FinalizeAd = null;
                    break;
                }
        }
    }
}
