/*
 * An ad provider that reports both ad kinds as ready and logs a message instead of showing an ad;
 * its empty Initialize leaves IsBeingShown as it is.
 */
using UnityEngine;

public class PCBuild : AdsProviderBase
{
    public PCBuild()
    {
    }

    public override void Initialize()
    {
    }

    public override bool IsRewardedVideoAdReady()
    {
        return true;
    }

    public override bool IsVideoAdReady()
    {
        return true;
    }

    public override void ShowVideoAd()
    {
        Debug.Log("There will be shown video ad");
    }
}
