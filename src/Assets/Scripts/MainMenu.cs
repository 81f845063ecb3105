using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This is a keyboard-driven menu. selected values 1 to 4 map to New Game, Continue, Controls and
/// Quit.
/// </summary>
public class MainMenu : MonoBehaviour {

    public Button NewgameButton; // define button object (Unity).
    public Text NewGameText;
    public Text SpaceValidate;
    public Button ContinueButton; // define button object (Unity).
    public Text ContinueText;
    public Button ShowControlsButton; // define button object (Unity).
    public Text ShowControlsText;
    public GameObject ControlsPanel;
    public Button QuitButton; // define button object (Unity).
    public Text QuitText;


    private bool canContinue = false;

    private int selected = 1;


    void Start()
    {
        // PauseMenu sets Time.timeScale to 0 while paused. Resetting it here stops the menu from
        // keeping that value after leaving a paused game.
        Time.timeScale = 1;
        SpaceValidate.enabled = false;
    }

    void Update()
    {
        // timeMusic keeps counting from MusicControl, so the hint appears after 16 seconds of
        // music.
        if (MusicControl.Instance.timeMusic > 16)
        {
            SpaceValidate.enabled = true;
        }
        // Every frame all entries go back to the normal colour and the panel is hidden, and then
        // the selected entry is highlighted. The reset has to come first, or the previous
        // highlight would stay.
        ControlsPanel.SetActive(false); // to stop the control panel.
        NewGameText.color = ColorTranslate(47,68,127,255); // change UI text color to a specific one.

        if (!canContinue) // if there isn't any Continue state.
        {
            ContinueButton.interactable = false; // set the button at uninteractable
            ContinueText.color = ColorTranslate(96, 0, 0, 255); // change UI text color to a specific one. (96,0,0,255) = uninteractable Button color.

        }
        else
        {
            ContinueButton.interactable = true; // set the button interactable
            ContinueText.color = ColorTranslate(47, 68, 127, 255); // change UI text color to a specific one. (47,68,127,255) = interactable Button color.
        }

        ShowControlsText.color = ColorTranslate(47, 68, 127, 255); // change UI text color to a specific one.
        QuitText.color = ColorTranslate(47, 68, 127, 255); // change UI text color to a specific one.

        if (selected == 1) // NewGame button selected ? 
        {
            NewgameButton.Select(); // to select the NewgameButton (Unity)
            NewGameText.color = ColorTranslate(247, 218, 121, 255); // change UI text color to a specific one.
        }

        if (selected == 2) // Continue button selected ?
        {
            ContinueButton.Select(); // to select the ContinueButton (Unity)
            ContinueText.color = ColorTranslate(247, 218, 121, 255); // change UI text color to a specific one.
        }

        if (selected == 3) // ShowControl button selected ? 
        {
            ShowControlsButton.Select();  // to select the ShowControlsButton (Unity)
            ControlsPanel.SetActive(true); // to show the control panel
            ShowControlsText.color = ColorTranslate(247, 218, 121, 255);  // change UI text color to a specific one.
        }

        if (selected == 4) // Quit button selected ? 
        {
            QuitButton.Select(); // to select the QuitButton (Unity)
            QuitText.color = ColorTranslate(247, 218, 121, 255); // change UI text color to a specific one.
        }

        // Keyboard buttons interactions (With UP/Down Keys):
        if (Input.GetKeyDown(KeyCode.DownArrow) && selected < 4) // if the down key was pressed.
        {
            // While canContinue is false, 2 is never reached. Down from 1 jumps to 3, and up from
            // 3 jumps back to 1.
            if ((selected == 1) && (!canContinue))
            {
                selected = 3; // if there isn't any Continue state, skip the Continue button
            }
            else
                selected++; // add by 1 the value of selected

        }

        if (Input.GetKeyDown(KeyCode.UpArrow) && selected > 1) // if the up key was pressed.
        {
            if ((selected == 3) && (!canContinue))
            {
                selected = 1; // if there isn't any Continue state, return to New game button
            }
            else
                selected--; // substract by 1 the value of selected

        }
    }

    /// <summary>
    /// Application.Quit has no effect when run inside the editor.
    /// </summary>
    public void QuitGame() // use this to Quit the game.
    {
        Application.Quit();
    }

    /// <summary>
    /// Converts 0-255 channels to Unity's 0-1 range. For example, 47 becomes about 0.184. The float
    /// parameters stop the division from being integer division.
    /// </summary>
    private Color ColorTranslate(float r, float g, float b, float a) // create new color
    {
        return new Color(r / 255, g / 255, b / 255, a / 255); // return the results.
    }
}
