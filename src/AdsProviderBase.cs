/*
 * Lists the provider choices and the base class that ad providers share, with the IsBeingShown
 * flag and the pending FinalizeAd callback.
 */
using System;

public enum AdsProvider
{
    UnityAds
}

public abstract class AdsProviderBase
{
    public Action FinalizeAd;

    protected bool IsBeingShown;

    protected AdsProviderBase()
    {
    }

    public abstract void ShowVideoAd();

    public abstract bool IsVideoAdReady();

    public abstract bool IsRewardedVideoAdReady();

    public virtual void Initialize()
    {
        IsBeingShown = false;
    }

    /// <summary>
    /// Clears the shown flag and runs the pending callback at most once.
    /// </summary>
    public void OnFinalizeAd()
    {
        IsBeingShown = false;

        if (FinalizeAd != null)
        {
            FinalizeAd();
            FinalizeAd = null; //To prevent memory leaks
        }
    }
}
