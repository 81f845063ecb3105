using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SceneManager = UnityEngine.SceneManagement.SceneManager; // to be able to have a controller on the loading of the next scene.

public class LoadingScreen : MonoBehaviour {

    private AsyncOperation AsycOperat; // create variable to recall the loading progress of the next scene

    public GameObject NewGameCanvas;
    public Slider NewGameSlider;
    public Text NewGameText;

    public GameObject ContinueCanvas;
    public Slider ContinueSlider;
    public Text ContinueText;

    public void NewGameLoading()
    {
        NewGameCanvas.SetActive(true); // to launch the loading screen
        NewGameText.text = "Inviting some Momies..";
        StartCoroutine(NewGameLoadingController()); // it will start the IEnumerator NewGameLoadingController
    }

    public void ContinueLoading()
    {
        ContinueCanvas.SetActive(true); // to launch the loading screen
        ContinueText.text = "Ahm.. You can't do this for now.";
        StartCoroutine(ContinueLoadingController()); // it will start the IEnumerator ContinueLoadingController
    }

    IEnumerator NewGameLoadingController()
    {
        // The loading canvas shows for one second before loading begins.
        yield return new WaitForSeconds(1);
        AsycOperat = SceneManager.LoadSceneAsync(1); // it will load the second scene of the index in the Build Settings (the players level).
        // While activation is held back, progress stops at 0.9 and isDone stays false. This keeps
        // the loop running until D is pressed.
        AsycOperat.allowSceneActivation = false; // it will not launch the next scene when tha asyncOPerat has finisched to load.

        while (!AsycOperat.isDone)// while the Asyncoperat isn't done.
        {
            NewGameSlider.value = AsycOperat.progress; // value of the slider equal the load progress of the next scene // load from 0 to 90%
            
            // The exact comparison works because progress holds at 0.9 while activation is held
            // back.
            if (AsycOperat.progress == 0.9f) // when the progress is 90% (0.9)
            {
                NewGameSlider.value = 1f; // set the slider value at 1 (100%)
                NewGameText.text = "We're done, press D to Play !";
                // The music is paused on every waiting frame, which needs a MusicControl instance
                // to exist.
                MusicControl.Instance.music.Pause();
                // GetKeyDown is true only on the frame the key goes down. The yield below makes
                // sure it is checked on every frame.
                if (Input.GetKeyDown(KeyCode.D)) // to eject the user of the loading screen.
                    AsycOperat.allowSceneActivation = true; // authorize to launch the level
            }
            yield return null;
        }

    }

    IEnumerator ContinueLoadingController()
    {
        yield return new WaitForSeconds(1);
        // Continue loads build index 0 instead of a level.
        AsycOperat = SceneManager.LoadSceneAsync(0); // it will load the first scene of the index in the Build Settings (the menu).
        AsycOperat.allowSceneActivation = false; // it will not launch the next scene when tha asyncOPerat has finisched to load.

        while (!AsycOperat.isDone)// while the Asyncoperat isn't done.
        {
            ContinueSlider.value = AsycOperat.progress; // value of the slider equal the load progress of the next scene // load from 0 to 90%

            if (AsycOperat.progress == 0.9f) // when the progress is 90% (0.9)
            {
                ContinueSlider.value = 1f; // set the slider value at 1 (100%)
                ContinueText.text = "Continue Option Not Ready, Press D To Back To Menu.";
                MusicControl.Instance.music.Pause();
                if (Input.GetKeyDown(KeyCode.D)) // to eject the user of the loading screen.
                    AsycOperat.allowSceneActivation = true; // authorize to launch the level

            }
            yield return null;
        }

    }

}
