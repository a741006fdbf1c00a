/*
 * Drives the classic mode's home map, gallery, postcard and stage screens by clicking screen
 * points and stepping frames, then checks status, flags, time scale and draw calls. Every test
 * starts with Game.Load, and the helper properties fetch components from the camera that load
 * creates. Clicks at (360, 900) start a stage from the map, and (650, 50) is the top-right button,
 * whose action depends on the current screen.
 */
using Classic;
using UnityEngine;
using Xunit;
using static Classic.GameControl.GameStatus;

public class ClassicTests
{
    /// <summary>
    /// A property, so each test gets the camera component from its own freshly loaded scene.
    /// </summary>
    private static GameControl Control => Game.Cam<GameControl>();
    private static GUIControl Gui => Game.Cam<GUIControl>();

    [Fact]
    public void StartGoesHomeWithMapInputOnAndTheBlinkMarkerOnTheMap()
    {
        Game.Load("MainClassic");
        Assert.Equal(STAT_HOME, Control.Status);
        // The blink marker is only checked after one more frame has run.
        Engine.Frame();
        Assert.True(Game.Shown("BlinkMarker"));
        Engine.Click(360, 900);
        Assert.Equal(STAT_GAME, Control.Status);
        Assert.False(Game.Shown("BlinkMarker"));
    }

    [Fact]
    public void TheTopRightButtonOpensTheGalleryAndGoesBack()
    {
        // BlinkFlag 1 is preset so the test can see the first gallery click clear it to 0.
        Game.Load("MainClassic", ("NextStage", 8), ("BlinkFlag", 1));
        Engine.Frame();
        Assert.Contains(Engine.Draws, d => d.StartsWith("draw picture1 "));
        Assert.DoesNotContain(Engine.Draws, d => d.StartsWith("draw picture2 "));
        Engine.Click(650, 50);
        Assert.True(Gui.isPostCardScene);
        Assert.Equal(0, PlayerPrefs.GetInt("BlinkFlag", 1));
        // After the rotation time the camera looks straight up (x = 270).
        Game.Wait(Game.Cam<CameraControl>().rotateTimeToPictures);
        Assert.Equal(270f, Camera.main.transform.eulerAngles.x);
        // In the gallery, the start point only returns to home; it does not start a stage.
        Engine.Click(360, 900);
        Assert.Equal(STAT_HOME, Control.Status);
        Engine.Click(650, 50);
        Assert.False(Gui.isPostCardScene);
        // Halfway back, x has wrapped past 270 toward 360, so the test expects a value between 300
        // and 330 and not one below 270.
        Game.Wait(0.5f);
        Assert.InRange(Camera.main.transform.eulerAngles.x, 300f, 330f);
        Game.Wait(0.6f);
        Assert.Equal(0f, Camera.main.transform.eulerAngles.x);
        Engine.Click(360, 900);
        Assert.Equal(STAT_GAME, Control.Status);
    }

    [Fact]
    public void TheTopRightButtonWaitsForStageFour()
    {
        // With NextStage 3, neither the top-right button nor its pictures are drawn.
        Game.Load("MainClassic", ("NextStage", 3));
        Engine.Frame();
        Assert.DoesNotContain(Engine.Draws, d => d.StartsWith("button"));
        Assert.DoesNotContain(Engine.Draws, d => d.StartsWith("draw picture"));
    }

    [Fact]
    public void AConstellationShowsItsPostcardUntilClosed()
    {
        Game.Load("MainClassic", ("NextStage", 8));
        Engine.Click(650, 50);
        // The 1.1 seconds covers the camera's turn to the pictures before a constellation is
        // clicked.
        Game.Wait(1.1f);
        Engine.Click(593, 335);
        Assert.Equal("postcard1", GameObject.Find("PostCardCanvas/PostCard").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // While a postcard is open, the top-right button does not leave the gallery.
        Engine.Click(650, 50);
        Assert.True(Gui.isPostCardScene);
        Assert.True(Engine.Press("PostCardCanvas/Close"));
        Assert.False(Game.Shown("PostCardCanvas"));
        Assert.True(Gui.picturesFlag);
    }

    [Fact]
    public void AStageIsPausedResumedAndGivenUpToTheMap()
    {
        Game.Load("MainClassic", ("NextStage", 5));
        // A click at the top of the home map leaves the status unchanged.
        Engine.Click(360, 200);
        Assert.Equal(STAT_HOME, Control.Status);
        Engine.Click(360, 900);
        Assert.True(Gui.stageFlag);
        // Mid-stage, the top-right button pauses time, and the stop box is drawn on the next
        // frame.
        Engine.Click(650, 50);
        Assert.Equal(0f, Time.timeScale);
        Engine.Frame();
        Assert.Contains(Engine.Draws, d => d.StartsWith("draw stopBox "));
        Engine.Click(360, 500);
        Game.Wait(0.2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Gui.stopFlag);
        Engine.Click(650, 50);
        // From the pause, (360, 760) gives up the stage and returns to the map.
        Engine.Click(360, 760);
        Game.Wait(0.2f);
        Assert.Equal(STAT_HOME, Control.Status);
        Assert.True(Gui.mapFlag && !Gui.stageFlag);
        Engine.Click(360, 900);
        Assert.Equal(STAT_GAME, Control.Status);
    }

    [Fact]
    public void TheTutorialHasNoStopButton()
    {
        // No NextStage is preset, so the first stage is the tutorial.
        Game.Load("MainClassic");
        Engine.Click(360, 900);
        Assert.True(Control.isTutorial);
        Engine.Click(650, 50);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(Engine.Draws, d => d.StartsWith("draw stopButton "));
    }

    [Fact]
    public void LostFocusSkipsOneStopPressAndAnAppPausePausesTheStage()
    {
        Game.Load("MainClassic", ("NextStage", 5));
        Engine.Click(360, 900);
        // Losing focus makes the next stop press do nothing, but an app pause still stops time.
        Engine.ApplicationFocus(false);
        Engine.Click(650, 50);
        Assert.Equal(1f, Time.timeScale);
        Engine.ApplicationPause(true);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(SingletonMonoBehaviour<FadeManager>.Instance.Paused);
    }
}
