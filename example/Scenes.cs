// The build settings: scene 0 MainMenu and scene 1 Level, each built in code from the objects
// that the scripts need, as Unity's scene files would hold them. No art: nothing is drawn.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register() => Engine.BuildSettings = new (string, Action)[] { ("MainMenu", MainMenu), ("Level", Level) };

    static void MainMenu()
    {
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        var loading = Make("LoadingScreen").AddComponent<LoadingScreen>();
        menu.NewgameButton = MakeButton("New Game", menu.transform, loading.NewGameLoading, out menu.NewGameText);
        menu.ContinueButton = MakeButton("Continue", menu.transform, loading.ContinueLoading, out menu.ContinueText);
        menu.ShowControlsButton = MakeButton("Show Controls", menu.transform, () => { }, out menu.ShowControlsText);
        menu.QuitButton = MakeButton("Quit", menu.transform, menu.QuitGame, out menu.QuitText);
        menu.SpaceValidate = Label("SpaceValidate", "Press Space", menu.transform);
        menu.ControlsPanel = Make("ControlsPanel", menu.transform);
        Label("Controls", "Arrows: run, jump, crouch  D: attack  A: hide  E: sand attack  Z: backslide  P: pause", menu.ControlsPanel.transform);

        loading.NewGameCanvas = Make("NewGameCanvas", loading.transform);
        loading.NewGameSlider = Make("NewGameSlider", loading.NewGameCanvas.transform).AddComponent<Slider>();
        loading.NewGameText = Label("NewGameText", "", loading.NewGameCanvas.transform);
        loading.NewGameCanvas.SetActive(false);
        loading.ContinueCanvas = Make("ContinueCanvas", loading.transform);
        loading.ContinueSlider = Make("ContinueSlider", loading.ContinueCanvas.transform).AddComponent<Slider>();
        loading.ContinueText = Label("ContinueText", "", loading.ContinueCanvas.transform);
        loading.ContinueCanvas.SetActive(false);

        var music = Make("MusicControl");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicControl>().musicCanBePaused = true;
    }

    static void Level()
    {
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static Text Label(string name, string text, Transform parent)
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string text, Transform parent, Action onClick, out Text label)
    {
        label = Label(text, text, parent);
        var button = label.gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    // Sets serialized fields, private ones too, as Unity's scene loading does.
    static T Fill<T>(T target, params object[] fieldsAndValues)
    {
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
            typeof(T).GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fieldsAndValues[i + 1]);
        return target;
    }
}
