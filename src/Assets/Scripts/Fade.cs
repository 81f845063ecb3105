/*
 * Fades a black sprite from opaque to clear and then stops updating it.
 */
using UnityEngine;

public class Fade : MonoBehaviour {

    [SerializeField]
    private SpriteRenderer thisRenderSprite;
    [SerializeField]
    private GameObject Faded;
    private bool done = false;
    [SerializeField]
    private float fadeSpeed;
    private float fade = 1.0f;


    void Start ()
    {
        thisRenderSprite.color = new Color(0, 0, 0, 1);
    }
	
	void Update ()
    {
        if (!done)
        {

            // Alpha drops by 1 every fadeSpeed seconds. With fadeSpeed 2, it loses 0.5 per second
            // and clears in about 2 seconds.
            fade -= Time.deltaTime / fadeSpeed;
            thisRenderSprite.color = new Color(0, 0, 0, fade);

            if (thisRenderSprite.color == new Color(0, 0, 0, 0))
            {
                
                done = true;

            }

        }

    }
}
