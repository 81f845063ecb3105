/*
 * Holds the shared volume, which Instance finds in the scene on first use. The volume is loaded
 * from PlayerPrefs at Start and copied into the Volume slider each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

    static Settings instance;

    public Slider Volume;
    public float volume;

    public static Settings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Settings>();
            }
            return instance;
        }
    }

    // Use this for initialization
    void Start () {

        SaveNLoad.LoadSettings();

    }

    // Update is called once per frame
    void Update () {

        // The copy is one-way: the slider is overwritten every frame, so moving it never changes
        // volume.
        Volume.value = volume;

    }
}
