/*
 * Checks the splash screen and the score script's controls: screen loads, resetting the score, the
 * sound toggle, the exit dialog on Escape, and level reloads. Scene loads are read back from
 * Application.loads as text entries, and each test starts from Engine.Reset.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The splash and the game screen's controls.</summary>
public class ScreenTests
{
    public ScreenTests() => Engine.Reset();

    [Fact]
    public void SplashLoadsTheMainScreenOnceAndHides()
    {
        // Hide is called before any splash exists and must not throw.
        SplashScreen.Hide();
        SplashScreen splash = new GameObject("Splash").AddComponent<SplashScreen>();
        // Three frames must bring exactly one additive load of the main screen, not one load per
        // frame.
        Engine.Run(3);
        Assert.Equal(new[] { "LoadLevelAdditive MainScreen" }, Application.loads);
        SplashScreen.Hide();
        Assert.False(splash.gameObject.activeSelf);
        // StartMenu loads the main screen as a full load, not an additive one.
        splash.StartMenu();
        Assert.Equal("LoadLevel MainScreen", Application.loads.Last());
    }

    [Fact]
    public void StartResetsTheScoreAndTheSoundButtonFlips()
    {
        // A stored score of 7 must be cleared to 0 when the level starts. Each press of the sound
        // button flips both the prefs value and the icon.
        PlayerPrefs.SetInt("Score", 7);
        PlayerPrefs.SetInt("IsMusicOn", 1);
        Level level = new Level(1);
        Engine.Run();
        Assert.Equal(0, PlayerPrefs.GetInt("Score"));
        Assert.Same(level.soundOn, level.soundIcon.sprite);
        level.scoreScript.SoundOnOff();
        Assert.Equal((0, level.soundOff), (PlayerPrefs.GetInt("IsMusicOn"), level.soundIcon.sprite));
        level.scoreScript.SoundOnOff();
        Assert.Equal((1, level.soundOn), (PlayerPrefs.GetInt("IsMusicOn"), level.soundIcon.sprite));
    }

    [Fact]
    public void EscapeSlidesTheExitDialogInAndPausesUntilDontQuit()
    {
        Level level = new Level(1);
        Engine.Run();
        Animator exitDialog = level.exitPanel.GetComponent<Animator>();
        // Escape slides the dialog in at once, but time stops only within the following 55 frames.
        // A second Escape sets time running again until the next stop, and DontQuitGame slides the
        // dialog out and restores time.
        Input.PressKey(KeyCode.Escape);
        Engine.Run();
        Assert.Equal(("SlideIn", 1f), (exitDialog.state, Time.timeScale));
        Engine.Run(55);
        Assert.Equal(0, Time.timeScale);

        Input.PressKey(KeyCode.Escape);
        Engine.Run();
        Assert.Equal(1, Time.timeScale);
        Engine.Run(55);
        Assert.Equal(0, Time.timeScale);

        level.scoreScript.DontQuitGame();
        Assert.Equal(("SlideOut", 1f), (exitDialog.state, Time.timeScale));
    }

    [Fact]
    public void ResetRefreshAndFinishLoadLevels()
    {
        Level level = new Level(1);
        Engine.Run();
        // Time is stopped first, yet ResetGame's delay must still run. The panel slides out, and
        // the reload comes between 45 and 55 frames later. Afterwards the old ball compares equal
        // to null, as destroyed Unity objects do.
        Time.timeScale = 0;
        level.scoreScript.ResetGame();
        Assert.Equal("SlideOut", level.pausePanel.GetComponent<Animator>().state);
        Engine.Run(45);
        Assert.Empty(Application.loads);
        Engine.Run(10);
        Assert.Equal(new[] { "LoadLevel Level1" }, Application.loads);
        Assert.True(level.ball == null);

        level = new Level(1);
        Engine.Run();
        // RefreshLevel and FinishedGame load their scenes at once, with no delay.
        level.scoreScript.RefreshLevel();
        Assert.Equal("LoadLevel Level1", Application.loads.Last());
        level = new Level(1);
        Engine.Run();
        level.scoreScript.FinishedGame();
        Assert.Equal("LoadLevel MainScreen", Application.loads.Last());
    }
}
