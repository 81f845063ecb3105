/*
 * Acts as the single music player. The first instance to wake keeps itself and any later copy
 * destroys itself, and it survives scene loads only when created in the scene named "!MainMenu".
 * It plays its AudioSource at Start and counts seconds in timeMusic. Unless musicCanBePaused is
 * set, it also sets the volume from Settings each frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicControl : MonoBehaviour {

    private static MusicControl instance;
    public bool musicCanBePaused;

    public float timeMusic; 

    public AudioSource music;
    

    public static MusicControl Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MusicControl>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        
        if (instance != null && instance != this)
        {

            Destroy(this.gameObject);
            return;
        }
        else
        {

            instance = this;

        }

        if (SceneManager.GetActiveScene().name == "!MainMenu") // quand la scène actuelle = "!MainMenu"
        {
            DontDestroyOnLoad(this.gameObject);
        }   
    }

    // Use this for initialization
    void Start () {

        music = GetComponent<AudioSource>();
        music.Play();
    }
	
	// Update is called once per frame
	void Update () {
        timeMusic += Time.deltaTime;

        if (!musicCanBePaused)
        {
            // This branch needs PauseMenu and Settings objects in the scene. While paused the
            // volume is 30% of the setting, so 0.5 becomes 0.15.
            if (PauseMenu.Instance.isPaused) {

                music.volume = Settings.Instance.volume * 0.3f;

            }

            else
                music.volume = Settings.Instance.volume;
        }
       
	}
}
