/*
 * Checks the multiplayer result screen, which Result reaches by giving up a freshly loaded race.
 * The tests preset the ad counter and coins through PlayerPrefs, press the result buttons by path,
 * and read the outcome from shown objects, prefs and the engine log of ad, analytics, social and
 * share calls. Scene changes are checked after waiting half a second for the fade.
 */
using System.IO;
using Multiplayer;
using UnityEngine;
using Xunit;

public class ResultTests
{
    // the race given up, so the result shows
    private static void Result(params (string, int)[] prefs)
    {
        Game.Load("MainMultiplayer", prefs);
        Engine.Press("Stop");
        Engine.Press("PauseGroup/Back");
    }

    [Fact]
    public void TheAdButtonShowsOnceTheCountIsReachedElsePremium()
    {
        // At 4 the counter shows the ad button and resets to 0; at 2 it shows premium and counts
        // up to 3.
        Result(("AdBtnCountKey", 4));
        Assert.True(Game.Shown("AdBtn") && !Game.Shown("NoAdBtn") && !Game.Shown("PremiumButton"));
        Assert.Contains("Flurry Multi_Ad_Show", Engine.Log);
        Assert.Equal(0, PlayerPrefs.GetInt("AdBtnCountKey"));

        Result(("AdBtnCountKey", 2));
        Assert.True(!Game.Shown("AdBtn") && !Game.Shown("NoAdBtn") && Game.Shown("PremiumButton"));
        Assert.Equal(3, PlayerPrefs.GetInt("AdBtnCountKey"));
    }

    [Fact]
    public void BackClosesTheScoringAndStartsANewRace()
    {
        Result();
        // Kept from the current scene; after the reload the goal box has to be found again in the
        // new scene.
        BoxCollider goal = GameObject.Find("runway1/GoalTargetBox12").GetComponent<BoxCollider>();
        Assert.True(Engine.Press("GameEndFrontCanvas/Back"));
        Assert.False(goal.enabled);
        Assert.Contains("AdMob ShowInterstitialAd", Engine.Log);
        Game.Wait(0.5f);
        Assert.Contains(Engine.Draws, d => d.StartsWith("draw fade "));
        Assert.Equal("MainMultiplayer", Application.loadedLevelName);
        Assert.Equal(GameControl.GameStatus.STAT_GAME, Game.Cam<GameControl>().Status);
        Assert.True(GameObject.Find("runway1/GoalTargetBox12").GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void TitleCountsStopsTheMusicAndFadesToTitle()
    {
        Result(("AdBtnCountKey", 3));
        SingletonMonoBehaviour<SoundManager>.Instance.Play("endlessBGMRhythm", true);
        AudioSource rhythm = GameObject.Find("SoundManager/endlessBGMRhythm").GetComponent<AudioSource>();
        Engine.Press("GameEndFrontCanvas/Title");
        // From a preset of 3, the counter reads 1 after Title is pressed.
        Assert.Equal(1, PlayerPrefs.GetInt("AdBtnCountKey"));
        Assert.Contains("AdMob HideBannerAd", Engine.Log);
        Game.Wait(0.5f);
        Assert.False(rhythm.isPlaying);
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void TheLeaderboardsAndAchievementsOpen()
    {
        Result();
        Engine.Press("LeaderBoardTime");
        Engine.Press("LeaderBoardGP");
        Engine.Press("Achievement");
        Assert.Equal(new[] { "SocialPlay ShowLeaderBoardUI 1", "SocialPlay ShowLeaderBoardUI 2", "SocialPlay ShowAchievementsUI" }, Engine.Log.FindAll(l => l.StartsWith("SocialPlay")));
    }

    [Fact]
    public void PremiumOpensTheStore()
    {
        Result();
        Engine.Press("PremiumButton");
        Assert.Contains("Flurry Premium_Multi_Result", Engine.Log);
        Assert.Contains("OpenURL " + SingletonMonoBehaviour<Util>.Instance.PREMIUM_STORE_URL, Engine.Log);
    }

    [Fact]
    public void ARewardVideoAddsFiftyCoins()
    {
        Result(("AdBtnCountKey", 4));
        // With the AdColony zone available, the reward comes from it; the next Result resets the
        // engine, so the zone is unavailable and Unity Ads is used.
        ADCAdManager.SetZoneAvailable("V4VCZone3", true);
        Engine.Press("AdBtn");
        Assert.Contains("AdColony ShowVideoAdByZoneKey V4VCZone3", Engine.Log);
        Assert.Equal(50, Game.Cam<ScoreControl>().m_GetCoinPoint);
        Assert.Equal(50, PlayerPrefs.GetInt("Coin"));
        Assert.True(!Game.Shown("AdBtn") && Game.Shown("AdPoint") && Game.Shown("AdPointEffect"));
        // The background music is playing after the reward.
        Assert.True(GameObject.Find("SoundManager/endlessBGM").GetComponent<AudioSource>().isPlaying);
        // The coin popup and its effect are gone by 1.3 seconds.
        Game.Wait(1.3f);
        Assert.False(Game.Shown("AdPoint") || Game.Shown("AdPointEffect"));

        Result(("AdBtnCountKey", 4), ("Coin", 10));
        Engine.Press("AdBtn");
        Assert.Contains("UnityAds Show rewardedVideoZone", Engine.Log);
        // Saved coins go from 10 to 60, the same fifty added.
        Assert.Equal(60, PlayerPrefs.GetInt("Coin"));
    }

    [Fact]
    public void ShareSendsTheClearTimeAndAScreenshot()
    {
        Result();
        string path = Application.persistentDataPath + "/screenShot.png";
        // Deleted first, so File.Exists below proves Share wrote the screenshot.
        File.Delete(path);
        Engine.Press("Share");
        float time = Game.Cam<ScoreControl>().m_ClearTime;
        Assert.True(time > 0f);
        // The clear time goes into the text through float-to-string concatenation, matching the
        // logged share text exactly.
        string text = "Time : " + time + " #CubicTourPlus ";
        Assert.Contains("Share \"" + text + "\" " + SingletonMonoBehaviour<Util>.Instance.STORE_URL + " " + path, Engine.Log);
        Assert.True(File.Exists(path));
    }
}
