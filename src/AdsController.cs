/*
 * Gates video ads by elapsed time and games played through one shared instance: IncreaseGamesCount
 * counts games, and ShowVideoAdIfTimeToShow hands the callback to AdsManager only when both limits
 * are met and an ad is ready, restarting the window first.
 */
using System;
using UnityEngine;

public class AdsController
{
    private System.TimeSpan TimeLimit = new System.TimeSpan(0, 3, 0);
    private const int MandatoryGamesCount = 2;
    private TimeSpan TimeElapsed;
    private DateTime FirstDateTime;
    private int GamesCount;

    private AdsController()
    {
        GamesCount = 1;
        FirstDateTime = DateTime.Now;
    }

    public void Initialize()
    {
        GamesCount = 1;
        FirstDateTime = DateTime.Now;
    }

    public bool IsItTimeToShowAd()
    {
        TimeElapsed = DateTime.Now.Subtract(FirstDateTime);

        // Requires strictly more than three minutes and at least two games; at exactly 3:00
        // Compare returns 0, so no ad is due yet.
        return (TimeSpan.Compare(TimeElapsed, TimeLimit) > 0 && GamesCount >= MandatoryGamesCount);
    }

    public void IncreaseGamesCount()
    {
        GamesCount++;
    }

    public void ShowVideoAdIfTimeToShow(Action action)
    {
        if (IsItTimeToShowAd() && AdsManager.Instance.IsVideoAdReady())
        {
            FirstDateTime = DateTime.Now;
            GamesCount = 1;
            AdsManager.Instance.ShowVideoAd(action);
        }
    }

    public static AdsController Instance = new AdsController();
}
