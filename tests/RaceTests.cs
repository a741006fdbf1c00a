/*
 * Checks the multiplayer race screen: the rank badge and colour markers, which follow the cube
 * positions held by GameNetHandle; the three item boxes filled from SetBoxItem prefs; item use and
 * its cooldown; and the pause group. Tests write positions and player counts straight into the
 * controls and then step a frame so the per-frame update picks them up. Results show through
 * object names, Button.interactable, PlayerPrefs and the engine log.
 */
using Multiplayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Multiplayer.GameControl.GameStatus;

public class RaceTests
{
    private static GameControl Control => Game.Cam<GameControl>();
    private static GameNetHandle Net => Game.Cam<GameNetHandle>();
    private static ScoreControl Score => Game.Cam<ScoreControl>();

    private static float MarkerX(string color) => GameObject.Find("Move" + color).GetComponent<RectTransform>().anchoredPosition3D.x;

    /// <summary>
    /// Reads the button named ItemSetButton plus the index, 0 to 2, one per box.
    /// </summary>
    private static bool Interactable(int i) => GameObject.Find("ItemSetButton" + i).GetComponent<Button>().interactable;

    [Fact]
    public void TheBadgeFollowsTheOwnCubesPlace()
    {
        Game.Load("MainMultiplayer");
        Assert.Equal(1, Score.Rank);
        // The own cube is cubePos; with four other players, cubePos1 to cubePos4 are the rivals.
        Control.Players = 4;
        Net.cubePos.z = -10f;
        Net.cubePos1.z = 1f;
        Net.cubePos2.z = 2f;
        Net.cubePos3.z = 3f;
        Net.cubePos4.z = 4f;
        // At z = -10, the own cube is behind all four rivals (1 to 4), so it is fifth.
        Engine.Frame();
        Assert.Equal(5, Score.Rank);
        Assert.True(Game.Shown("Fifth") && !Game.Shown("First"));
        // 3.5 passes rivals at 1, 2 and 3 but not 4, so the rank becomes 2.
        Net.cubePos.z = 3.5f;
        Engine.Frame();
        Assert.Equal(2, Score.Rank);
        Assert.True(Game.Shown("Second") && !Game.Shown("Fifth"));
    }

    [Fact]
    public void EachColoursMarkerFollowsItsPlayerOnceSynced()
    {
        Game.Load("MainMultiplayer");
        Control.Players = 2;
        Net.playerColor0 = NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED;
        Net.cubePos.z = -125f;
        Net.cubePos1.z = 456f;
        Net.cubePos2.z = 165.5f;
        // Before SyncCheck is set, the own red marker stays at 0 whatever the positions.
        Engine.Frame();
        Assert.Equal(0f, MarkerX("Red"));
        Control.SyncCheck = true;
        Engine.Frame();
        // The own cube at -125 puts Red at -2, cubePos1 at 456 puts White at 5.7, and cubePos2 at
        // 165.5 puts Yellow at 1.85, each checked to three decimals.
        Assert.Equal(-2f, MarkerX("Red"), 3);
        Assert.Equal(5.7f, MarkerX("White"), 3);
        Assert.Equal(1.85f, MarkerX("Yellow"), 3);
    }

    [Fact]
    public void TheBoxesAreFilledFromTheSavedItems()
    {
        // Item ids go into boxes 0 and 2, leaving box 1 empty.
        Game.Load("MainMultiplayer", ("SetBoxItem0", 3), ("SetBoxItem2", 1));
        Assert.True(Game.Shown("SetBox0/ItemImageM3(Clone)"));
        Assert.True(Game.Shown("SetBox2/ItemImageM1(Clone)"));
        // An empty box is drawn at alpha 0.2 and a filled one at 1; all three buttons start
        // interactable even so.
        Assert.Equal(0.2f, GameObject.Find("SetBox1").GetComponent<Image>().color.a);
        Assert.Equal(1f, GameObject.Find("SetBox0").GetComponent<Image>().color.a);
        Assert.True(Interactable(0) && Interactable(1) && Interactable(2));
    }

    [Fact]
    public void UsingAnItemSendsItAndCoolsTheButtonsDown()
    {
        Game.Load("MainMultiplayer", ("SetBoxItem0", 3), ("SetBoxItem2", 1));
        Net.playerColor0 = NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE;
        // Press returns whether the button took the press; item 3 in box 0 is sent as a meteor
        // under the player's own colour.
        Assert.True(Engine.Press("ItemSetButton0"));
        Assert.True(Game.Shown("ItemEffect3"));
        Assert.Contains("RaceServer NETWORK_PLAYER_BLUE uses ITEM_METEOR", Engine.Log);
        Assert.True(Game.Cam<InputControl>().IgnoreUp);
        // Using the item clears its saved box, and all buttons lock for the cooldown.
        Assert.Equal(0, PlayerPrefs.GetInt("SetBoxItem0"));
        Assert.False(Interactable(0) || Interactable(1) || Interactable(2));
        Assert.False(Engine.Press("ItemSetButton2"));
        Game.Wait(0.8f);
        // At 0.8 seconds the cooldown is still running; by 1.0 only box 2, which still holds an
        // item, comes back.
        Assert.False(Interactable(2));
        Game.Wait(0.2f);
        Assert.False(Interactable(0) || Interactable(1));
        Assert.True(Interactable(2));
        // After giving up the race, pressing box 2 no longer uses its item, so its pref stays 1.
        Engine.Press("Stop");
        Engine.Press("PauseGroup/Back");
        Engine.Press("ItemSetButton2");
        Assert.Equal(1, PlayerPrefs.GetInt("SetBoxItem2"));
    }

    [Fact]
    public void TheItemsBroughtAndUsedAreLogged()
    {
        Game.Load("MainMultiplayer", ("SetBoxItem0", 1), ("SetBoxItem1", 2), ("SetBoxItem2", 3));
        // Each saved item is logged once at load, in box order.
        Assert.Equal(new[] { "Flurry Multi_Buy_Skip", "Flurry Multi_Buy_Decrease", "Flurry Multi_Buy_Meteor" }, Engine.Log.FindAll(l => l.StartsWith("Flurry")));
        Engine.Press("ItemSetButton1");
        Assert.Contains("Flurry Multi_Use_Decrease", Engine.Log);
        // No colour was set here, so the send goes out as white.
        Assert.Contains("RaceServer NETWORK_PLAYER_WHITE uses ITEM_SHOOTINGSTAR", Engine.Log);
    }

    [Fact]
    public void ThePauseGroupPlaysOnGivesUpOrGoesHome()
    {
        Game.Load("MainMultiplayer");
        Engine.Press("Stop");
        Assert.True(Engine.Press("PauseGroup/Play"));
        // Play closes the pause group; a second Stop opens it again for Back.
        Assert.False(Game.Shown("PauseGroup"));
        Engine.Press("Stop");
        Engine.Press("PauseGroup/Back");
        Assert.Equal(STAT_GAMEEND, Control.Status);
        Assert.True(Game.Shown("GameEndFrontCanvas/Failed"));
        Assert.Equal(1, Score.FailedCount);

        // A fresh load resets the engine, so the fail count and the status start over.
        Game.Load("MainMultiplayer");
        SingletonMonoBehaviour<SoundManager>.Instance.Play("endlessBGM", true);
        AudioSource bgm = GameObject.Find("SoundManager/endlessBGM").GetComponent<AudioSource>();
        Engine.Press("Stop");
        Engine.Press("PauseGroup/Home");
        // Home fades to the Title scene within half a second and stops the running music.
        Game.Wait(0.5f);
        Assert.Equal("Title", Application.loadedLevelName);
        Assert.False(bgm.isPlaying);
    }

    [Fact]
    public void TheAppResumedMidRaceGivesUp()
    {
        Game.Load("MainMultiplayer");
        Engine.ApplicationPause(true);
        // Pausing the app only pauses the fade; resuming it mid-race counts as giving up.
        Assert.True(SingletonMonoBehaviour<FadeManager>.Instance.Paused);
        Engine.ApplicationPause(false);
        Assert.Equal(STAT_GAMEEND, Control.Status);
        Assert.True(Game.Shown("GameEndFrontCanvas/Failed"));
        Assert.Equal(1, Score.FailedCount);
    }
}
