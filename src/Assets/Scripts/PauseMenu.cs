/*
 * Runs the pause menu. P toggles isPaused, which shows the canvas and sets Time.timeScale to 0,
 * while Up/Down move a selection from 1 to 5 over the Resume, Restart, Settings, Stats and Menu
 * buttons. Each selection shows its own panel, and Settings shows the audio panel, where
 * Left/Right change the shared volume. While Restart or Settings is selected, the volume is
 * written to PlayerPrefs through SaveNLoad every frame. The stats text is rebuilt from
 * Player.Instance every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{

    static PauseMenu instance;

    public bool isPaused;
    public GameObject PauseMenuCanvas;
    public Button ResumeButton;
    public Button RestartButton;

    public Button ButtonSetting;
    public GameObject Audio;

    public Button PlayerStats;
    public Button MenuButton;

    public GameObject PlayerStatImage;
    public Text Stat;
    

    /// <summary>
    /// Stays within 1..5 through the Up/Down checks. Arrow input moves it even while the menu is
    /// hidden, and the value persists between pauses.
    /// </summary>
    private int selected = 1;

    public static PauseMenu Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PauseMenu>();
            }
            return instance;
        }
    }


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (selected == 1)
        {
            ResumeButton.Select();
            Audio.SetActive(false);
            PlayerStatImage.SetActive(false);
        }

        if (selected == 2)
        {
            RestartButton.Select();
            SaveNLoad.SaveSettings();
            Audio.SetActive(false);
            PlayerStatImage.SetActive(false);
        }

        if (selected == 3)
        {
            ButtonSetting.Select();
            SaveNLoad.SaveSettings();
            PlayerStatImage.SetActive(false);
            Audio.SetActive(true);

            if (Input.GetKey(KeyCode.RightArrow))
            {
                // Volume changes by 0.01 per frame while a key is held, only when paused. The
                // bound is tested before the step, so the value can end slightly above 1 or below
                // 0.
                if ((isPaused) && (Settings.Instance.volume < 1))
                {
                    Settings.Instance.volume += 0.01f;
                }
            }

            if (Input.GetKey(KeyCode.LeftArrow))
            {
                if ((isPaused) && (Settings.Instance.volume > 0))
                {
                    Settings.Instance.volume -= 0.01f;
                }      
            }
           
        }

        if (selected == 4)
        {
            PlayerStats.Select();
            Audio.SetActive(false);
            PlayerStatImage.SetActive(true);

        }

        if (selected == 5)
        {
            MenuButton.Select();
            Audio.SetActive(false);
            PlayerStatImage.SetActive(false);
        }

        if (Input.GetKeyDown(KeyCode.DownArrow) && selected < 5)
        {
            selected++;
        }

        if (Input.GetKeyDown(KeyCode.UpArrow) && selected > 1)
        {
            selected--;
        }
        
        // This runs before the P check, so a toggle shows on the canvas and timeScale only on the
        // next frame.
        if (isPaused)
        {
            PauseMenuCanvas.SetActive(true);
            Time.timeScale = 0;
        }
        else 
        {
            PauseMenuCanvas.SetActive(false);
            Time.timeScale = 1;
        }
        
        if (Input.GetKeyDown(KeyCode.P))
        {

            isPaused = !isPaused;
        }

       // The stats lines, top to bottom, are Level, Level×10 twice, Level+4, CriticalChance with
       // %, Level/2, and BlindDelay with s. For example, Level 3 starts with 3, 30, 30, 7.
       Stat.text = string.Empty + Player.Instance.Level + System.Environment.NewLine
            + Player.Instance.Level * 10 + System.Environment.NewLine
            + Player.Instance.Level * 10 + System.Environment.NewLine
            + (Player.Instance.Level + 4) + System.Environment.NewLine
            + Player.Instance.CriticalChance + "%" + System.Environment.NewLine
            + Player.Instance.Level / 2 + System.Environment.NewLine
            + Player.Instance.BlindDelay + "s";

       
    }

    /// <summary>
    /// Clearing isPaused lets the next Update hide the canvas and restore timeScale 1.
    /// </summary>
    public void Resume()
    {
        isPaused = false;

    }

    public void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void MainMenu()
    {
        SceneManager.LoadSceneAsync("MainMenu");
    }
}
