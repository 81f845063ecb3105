/*
 * Checks the pause menu over the level scene. P sets the time scale to 0 and freezes objects, the
 * arrows select entries and show panels or adjust the volume, and Space restarts, resumes or
 * returns to the menu. The volume setting lives in Settings.Instance and carries across reloads.
 * Paused loads scene 1, runs two frames, presses P and moves down a given number of entries from
 * Resume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseMenuTests
{
    static Vector3 PlayerAt => GameObject.Find("Player").transform.position;
    static float Volume => Settings.Instance.volume;

    /// <summary>
    /// The value of down counts entries below Resume: 1 is the restart entry, 2 shows AudioPanel, 3
    /// shows StatsPanel and 4 is Main Menu.
    /// </summary>
    static void Paused(int down = 0)
    {
        Play.Scene(1);
        Play.Frames(2);
        Play.Press(KeyCode.P);
        for (int i = 0; i < down; i++) Play.Press(KeyCode.DownArrow);
    }

    [Fact]
    public void PStopsTimeUntilPAgainOrResume()
    {
        Play.Scene(1);
        Play.Press(KeyCode.P);
        Assert.NotNull(GameObject.Find("PauseMenuCanvas"));
        Assert.Equal(0, Time.timeScale);
        Vector3 player = PlayerAt, momie = GameObject.Find("Momie").transform.position;
        // With the time scale at 0, holding right for 50 frames leaves the player and the Momie
        // exactly where they were.
        Play.Frames(50, KeyCode.RightArrow);
        Assert.Equal(player, PlayerAt);
        Assert.Equal(momie, GameObject.Find("Momie").transform.position);
        Play.Press(KeyCode.P);
        Assert.Null(GameObject.Find("PauseMenuCanvas"));
        Assert.Equal(1, Time.timeScale);
        // Space on the first entry, Resume, also closes the menu.
        Play.Press(KeyCode.P);
        Play.Press(KeyCode.Space);
        Assert.Null(GameObject.Find("PauseMenuCanvas"));
    }

    [Fact]
    public void ArrowsSelectTheButtonsAndShowTheirPanels()
    {
        Paused(2);
        Assert.NotNull(GameObject.Find("AudioPanel"));
        Assert.Null(GameObject.Find("StatsPanel"));
        Play.Press(KeyCode.DownArrow);
        Assert.Null(GameObject.Find("AudioPanel"));
        Assert.NotNull(GameObject.Find("StatsPanel"));
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.DownArrow);
        Assert.Equal(GameObject.Find("Main Menu"), UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        Assert.Null(GameObject.Find("StatsPanel"));
        // Four presses of Up would reach Resume from Main Menu, so the fifth shows that the
        // selection stops at the top instead of wrapping.
        for (int i = 0; i < 5; i++) Play.Press(KeyCode.UpArrow);
        Assert.Equal(GameObject.Find("Resume"), UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        Assert.Null(GameObject.Find("AudioPanel"));
    }

    [Fact]
    public void ArrowsSetTheVolumeWithinZeroAndOne()
    {
        Paused(2);
        // Holding right for 30 frames gives 0.3 and holding left for 10 gives 0.2, so each held
        // frame moves the volume by 0.01 from a start of 0. The extra frame lets the slider show
        // the new value.
        Play.Frames(30, KeyCode.RightArrow);
        Play.Frames(1);
        Assert.Equal(0.3f, Volume, 0.001f);
        Assert.Equal(Volume, Play.Find<Slider>("Volume").value);
        Play.Frames(10, KeyCode.LeftArrow);
        Assert.Equal(0.2f, Volume, 0.001f);
        // Holding left for 40 frames from 0.2 would go to -0.2, and holding right for 120 would go
        // to 1.2. The volume is clamped to 0 and 1, with a tolerance of one step.
        Play.Frames(40, KeyCode.LeftArrow);
        Assert.Equal(0, Volume, 0.011f);
        Play.Frames(120, KeyCode.RightArrow);
        Assert.Equal(1, Volume, 0.011f);
    }

    [Fact]
    public void TheStatsPanelShowsThePlayersStats()
    {
        Paused(3);
        // These are seven values, one per line, joined with the platform newline.
        Assert.Equal(string.Join(System.Environment.NewLine, "5", "50", "50", "9", "25%", "2.5", "2s"), Play.Find<Text>("Stat").text);
    }

    [Fact]
    public void RestartReloadsTheLevel()
    {
        Play.Scene(1);
        // The player walks away first, so x being -10 after the restart entry shows that the level
        // reloaded.
        Play.Frames(30, KeyCode.RightArrow);
        Play.Press(KeyCode.P);
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.Space);
        Play.Frames(1);
        Assert.Equal(-10, PlayerAt.x);
        Assert.Null(GameObject.Find("PauseMenuCanvas"));
    }

    [Fact]
    public void MainMenuGoesBackToTheMenuWhereTimeRuns()
    {
        Paused(4);
        Play.Press(KeyCode.Space);
        Play.Frames(5);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // Pausing had set the time scale to 0, so returning to the menu must put it back to 1.
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheVolumeIsSavedForTheNextLevelAndTheNextRun()
    {
        Paused(2);
        // This sets the volume to 0.5, moves up to the restart entry and reloads the level, and
        // the volume survives the reload.
        Play.Frames(50, KeyCode.RightArrow);
        Play.Press(KeyCode.UpArrow);
        Play.Press(KeyCode.Space);
        Play.Frames(2);
        Assert.Equal(0.5f, Volume, 0.001f);
        // Engine.Load is called directly, which skips the prefs-file deletion in Play.Scene, so
        // the saved 0.5 is still there for the next load.
        Engine.PlayerPrefsFile = Engine.PlayerPrefsFile;
        Engine.Load(1);
        Play.Frames(1);
        Assert.Equal(0.5f, Volume, 0.001f);
    }

    [Fact]
    public void TheMusicPlaysAtTheVolumeAndLowerWhilePaused()
    {
        Paused(2);
        Play.Frames(50, KeyCode.RightArrow);
        var music = Play.Find<AudioSource>("MusicControl");
        Assert.True(music.isPlaying);
        // While paused, the music plays at 0.3 times the setting. Unpausing with P restores the
        // full setting.
        Assert.Equal(0.3f * Volume, music.volume, 0.001f);
        Play.Press(KeyCode.P);
        Assert.Equal(Volume, music.volume);
    }
}
