/*
 * xUnit tests drive the game's scripts through Program's scene builder and the engine's frame
 * loop. Each game test loads scene Main, runs frames with or without a press, taps tiles through
 * Program.TapLowestTile and reads back texts, animator triggers, sounds and positions. The ad
 * tests call AdsManager and AdsController directly and steer the ad's readiness and result through
 * Advertisement's static switches, setting them back right after use. Output swaps Console.Out to
 * capture what a call prints, and it is how the ad shows and opened links are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// AdsController.Instance, the scene and the ad stand-in's switches are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AdsTests
{
    [Fact]
    public void UnityAdsRunsTheActionOnceWhenTheAdFinishesAndNotWhenSkipped()
    {
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        int runs = 0;
        AdsManager.Instance.ShowVideoAd(() => runs++);
        // The second show passes no action, so runs stays at 1 from the first.
        AdsManager.Instance.ShowVideoAd();
        Assert.Equal(1, runs);
        // A skipped ad must not run the action. The result goes back to Finished at once so later
        // shows finish.
        Advertisement.StandInResult = ShowResult.Skipped;
        AdsManager.Instance.ShowVideoAd(() => runs++);
        Advertisement.StandInResult = ShowResult.Finished;
        Assert.Equal(1, runs);
    }

    [Fact]
    public void AdsControllerShowsTheAdOnlyAfterThreeMinutesAndTwoGames()
    {
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        AdsController ads = AdsController.Instance;
        int runs = 0;
        ads.Initialize();
        // Right after Initialize, with one game counted, it is not yet time.
        ads.IncreaseGamesCount();
        Assert.False(ads.IsItTimeToShowAd());
        ads.ShowVideoAdIfTimeToShow(() => runs++);
        ads.Initialize();
        // FirstDateTime is private, so reflection moves it four minutes back. That satisfies the
        // three-minute condition without waiting, and until IncreaseGamesCount is called again,
        // only the games count holds the ad back.
        typeof(AdsController).GetField("FirstDateTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ads, DateTime.Now.AddMinutes(-4));
        ads.ShowVideoAdIfTimeToShow(() => runs++);
        Assert.Equal(0, runs);
        ads.IncreaseGamesCount();
        ads.ShowVideoAdIfTimeToShow(() => runs++);
        Assert.Equal(1, runs);
        // After the ad is shown, the condition is false again.
        Assert.False(ads.IsItTimeToShowAd());
    }

    [Fact]
    public void PCBuildIsReadyAndLogsItsAd()
    {
        PCBuild ads = new PCBuild();
        Assert.True(ads.IsVideoAdReady() && ads.IsRewardedVideoAdReady());
        Assert.Contains("There will be shown video ad", Output(ads.ShowVideoAd));
    }

    /// <summary>
    /// The previous writer is put back after the call, so later output reaches the console again.
    /// </summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }
}

public class GameTests
{
    [Fact]
    public void ARoundScoresItsTapsAndEndsOnAMissedTileKeepingTheBestScore()
    {
        // The best score is reset so that this round's 5 becomes the best.
        PlayerPrefs.SetInt("bestscore", 0);
        Program.LoadMain(0);
        Program.PlayRound(5);
        PianoTilesControl control = Program.Control;
        AudioSource music = control.music.GetComponent<AudioSource>();
        Assert.Equal(("small", true, true), (control.starttext.GetComponent<Animator>().triggers.Single(), music.isPlaying, music.mute));
        Assert.Equal(("5", "5", "5", false), (control.scoretext.text, control.EndScore.text, control.bestscore.text, control.scoretext.gameObject.activeSelf));
        Assert.Equal(control.deathsound, control.GetComponent<AudioSource>().playedOnce.Single());
        GoUpTile[] tiles = Object.FindObjectsOfType<GoUpTile>();
        // Exactly one tile received EndGame and then Disabled.
        Assert.Single(tiles, t => t.GetComponent<Animator>().triggers.SequenceEqual(new[] { "EndGame", "Disabled" }));
        // No tile takes taps any more, and no DiePoint has fallen more than 7 units below the
        // camera.
        Assert.DoesNotContain(tiles, t => t.GetComponent<Image>().raycastTarget || t.diepoint.transform.position.y < Camera.main.transform.position.y - 7);
        control.restart();
        Engine.Frame();
        // A second round of 2 taps leaves the best score at 5, because 2 is lower.
        Program.PlayRound(2);
        Assert.Equal(("2", "5"), (Program.Control.EndScore.text, Program.Control.bestscore.text));
    }

    [Fact]
    public void ConsecutiveTilesTakeAnotherLaneTwoAndAHalfUnitsHigher()
    {
        var tiles = new List<(GoUpTile tile, Vector3 position, float above)>();
        // Each tile is recorded once, in the frame it first appears, with its position and its
        // height above the camera.
        Play(600, () => tiles.AddRange(Object.FindObjectsOfType<GoUpTile>().Where(t => !tiles.Any(s => s.tile == t))
            .Select(t => (t, t.transform.position, t.transform.position.y - Camera.main.transform.position.y))));
        Assert.True(tiles.Count > 20);
        for (int i = 1; i < tiles.Count; i++)
        {
            Assert.NotEqual(tiles[i - 1].position.x, tiles[i].position.x);
            // Each new tile is exactly 2.5 units above the one before it.
            Assert.Equal(2.5, tiles[i].position.y - tiles[i - 1].position.y, 0.001);
            // A tile spawns for each 2.5 units of camera travel, so each spawns as far above the camera.
            Assert.Equal(tiles[^1].above, i < 3 ? tiles[^1].above : tiles[i].above, 0.25);
        }
    }

    [Fact]
    public void TwoTapsOnOneTileInOneFrameCountOnce()
    {
        Program.LoadMain(0);
        Engine.Frame(true);
        GoUpTile tile = Object.FindObjectsOfType<GoUpTile>()[0];
        // Both taps come before the frame runs, yet the score is 1 and the button stops being
        // interactable.
        tile.isPressed();
        tile.isPressed();
        Engine.Frame();
        Assert.Equal(1, PianoTilesControl.score);
        Assert.False(tile.GetComponent<Button>().interactable);
    }

    [Fact]
    public void TheCameraStepGrowsEveryThreeSecondsUpToTwelveTimes0017()
    {
        var steps = new List<float>();
        float y = 0;
        Play(6600, () =>
        {
            // This records each frame's camera movement.
            steps.Add(Camera.main.transform.position.y - y);
            y = Camera.main.transform.position.y;
        });
        // steps[10] and steps[190] are 180 frames apart, which is three seconds at the engine's
        // 1/60 s per frame.
        Assert.Equal(steps[10] + 0.15f * 0.017f, steps[190], 0.0005);
        // Two steps 180 frames apart near the end are both 12 × 0.017, so by then the step has
        // stopped growing.
        Assert.Equal(12 * 0.017f, steps[^181], 0.0005);
        Assert.Equal(12 * 0.017f, steps[^1], 0.0005);
    }

    [Fact]
    public void RestartReloadsTheSceneShowingTheAdOnlyWhenOneIsReady()
    {
        foreach (bool ready in new[] { true, false })
        {
            Program.LoadMain(0);
            Program.PlayRound(0);
            PianoTilesControl control = Program.Control;
            Advertisement.StandInReady = ready;
            string output = AdsTests.Output(control.restart);
            // This sets readiness back so that later tests see an ad that is ready.
            Advertisement.StandInReady = true;
            Assert.Equal(ready, output.Contains("ad video: Finished"));
            // After two frames the scene has been rebuilt, with a new controller and the game not
            // over.
            Engine.Frame();
            Engine.Frame();
            Assert.NotSame(control, Program.Control);
            Assert.False(PianoTilesControl.isDead || Program.Control.deathcanvas.activeSelf);
        }
    }

    [Fact]
    public void ThemeOneGivesEachThemeScriptItsSecondColour()
    {
        Program.LoadMain(1);
        // One frame runs each behaviour's Start and Update, which give every theme script its
        // colour.
        Engine.Frame();
        Assert.All(Object.FindObjectsOfType<ThemeImage>(), t => Assert.Equal(t.ThemeColors[1], t.GetComponent<Image>().color));
        Assert.All(Object.FindObjectsOfType<ThemeText>(), t => Assert.Equal(t.ThemeColors[1], t.GetComponent<Text>().color));
        Assert.All(Object.FindObjectsOfType<ThemeShadow>(), t => Assert.Equal(t.ThemeColors[1], t.GetComponent<Shadow>().effectColor));
        Assert.All(Object.FindObjectsOfType<ThemeSprites>(), t => Assert.Equal(t.ThemeColors[1], t.GetComponent<SpriteRenderer>().color));
    }

    [Fact]
    public void MoreSongsOpensTheStorePage()
    {
        Program.LoadMain(0);
        Assert.Contains("open https://play.google.com/store/apps/developer?id=SampleStudio", AdsTests.Output(Program.Control.moresongs));
    }

    // A round of frames in which the player taps the lowest tile each frame, so it never ends.
    static void Play(int frames, Action eachFrame)
    {
        Program.LoadMain(0);
        // The press frame starts the round. Each frame after that taps first, and eachFrame then
        // sees that frame's result.
        Engine.Frame(true);
        for (int frame = 0; frame < frames; frame++)
        {
            Program.TapLowestTile();
            Engine.Frame();
            eachFrame();
        }
    }
}
