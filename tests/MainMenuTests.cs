/*
 * Checks the main menu scene (index 0): arrow navigation with its highlight color and controls
 * panel, the delayed SpaceValidate prompt, quitting, and the new-game sequence that waits for D.
 * Each Press advances two frames, so the frame counts in these tests include those frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    /// <summary>
    /// This is the text color of the selected entry. Tests compare it by exact equality.
    /// </summary>
    static readonly Color Highlight = new Color(247 / 255f, 218 / 255f, 121 / 255f, 1);

    [Fact]
    public void ArrowsMoveTheHighlightSkippingContinue()
    {
        Play.Scene(0);
        Play.Frames(1);
        Assert.Equal(Highlight, Play.Find<Text>("New Game").color);
        Assert.Null(GameObject.Find("ControlsPanel"));

        // Down from New Game lands on Show Controls, passing over Continue, which is not
        // interactable and keeps its own color. ControlsPanel exists only while Show Controls is
        // selected.
        Play.Press(KeyCode.DownArrow);
        Assert.Equal(Highlight, Play.Find<Text>("Show Controls").color);
        Assert.NotNull(GameObject.Find("ControlsPanel"));
        Assert.False(Play.Find<Button>("Continue").interactable);
        Assert.Equal(new Color(96 / 255f, 0, 0, 1), Play.Find<Text>("Continue").color);

        Play.Press(KeyCode.DownArrow);
        Assert.Equal(Highlight, Play.Find<Text>("Quit").color);
        Assert.Null(GameObject.Find("ControlsPanel"));

        // Two presses of Up from Quit return to New Game, again passing over Continue.
        Play.Press(KeyCode.UpArrow);
        Play.Press(KeyCode.UpArrow);
        Assert.Equal(Highlight, Play.Find<Text>("New Game").color);
    }

    [Fact]
    public void SpaceValidateShowsAfterSixteenSecondsOfMusic()
    {
        Play.Scene(0);
        // The prompt is still off after 795 frames and on by 805, so its switch falls inside that
        // window.
        Play.Frames(795);
        Assert.False(Play.Find<Text>("SpaceValidate").enabled);
        Play.Frames(10);
        Assert.True(Play.Find<Text>("SpaceValidate").enabled);
    }

    [Fact]
    public void SpaceOnQuitQuits()
    {
        Play.Scene(0);
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.DownArrow);
        Assert.False(Engine.QuitRequested);
        // Quitting is seen through Engine.QuitRequested, which turns true only on Space with Quit
        // selected.
        Play.Press(KeyCode.Space);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void NewGameLoadsTheLevelOnD()
    {
        Play.Scene(0);
        Play.Press(KeyCode.Space);
        // Space on the default entry, New Game, sets the loading text at once.
        Assert.Equal("Inviting some Momies..", Play.Find<Text>("NewGameText").text);

        // After 55 frames the slider is full, the text asks for D and the music has stopped, yet
        // the scene is still MainMenu until D is pressed.
        Play.Frames(55);
        Assert.Equal(1f, Play.Find<Slider>("NewGameSlider").value);
        Assert.Equal("We're done, press D to Play !", Play.Find<Text>("NewGameText").text);
        Assert.False(Play.Find<AudioSource>("MusicControl").isPlaying);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

        Play.Press(KeyCode.D);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }
}
