/*
 * Forwards ad readiness checks and show requests from a static instance to one AdsProviderBase,
 * created in Initialize, which must run before other calls because the provider field starts null.
 * The callback overload stores the action on the provider, which decides when to run it.
 */
using System;

public class AdsManager
{
    private AdsProviderBase AdsProvider;

    private event EventHandler FinalizeAd;

    private AdsManager()
    {

    }


    public void Initialize(AdsProvider adsProvider)
    {
        SetAdsProvider(adsProvider);
        AdsProvider.Initialize();
    }

    public void ShowVideoAd()
    {
        AdsProvider.ShowVideoAd();
    }

    public void ShowVideoAd(Action action)
    {
        AdsProvider.FinalizeAd = action;
        ShowVideoAd();
    }

    public bool IsRewardedVideoAdReady()
    {
        return AdsProvider.IsRewardedVideoAdReady();
    }

    public bool IsVideoAdReady()
    {
        return AdsProvider.IsVideoAdReady();
    }

    private void SetAdsProvider(AdsProvider adsProvider)
    {
        AdsProvider = new UnityAds();
    }

    public static AdsManager Instance = new AdsManager();
}
