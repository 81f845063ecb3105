/*
 * Keeps one copy of this object alive across scene loads, and reloads the active scene whenever a
 * collider tagged Player enters its trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class DontDestroyOnload : MonoBehaviour {

    static DontDestroyOnload instance = null; 

    public static DontDestroyOnload Instance
    {
        get { return instance; }
   
    }

    void Start()
    {
        
        // A later copy destroys itself in Start, so the first one to register stays. Instance is
        // null until that first Start runs.
        if (instance != null && instance != this)
        {

            Destroy(this.gameObject);
            return;
        }
        else
        {

            instance = this;

        }

        DontDestroyOnLoad(this.gameObject);
    }

	// Update is called once per frame
	void Update ()
    {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
           
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
           
        }   
    }
}
