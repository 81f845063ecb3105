/*
 * Moves a floating label along a direction at a set speed each frame, fades its Text alpha to zero
 * over fadeTime seconds, then destroys its object. Initialize must be called after spawning,
 * because it sets the motion values and starts the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class CombatText : MonoBehaviour {

    private float speed;
    private Vector3 direction;
    private float fadeTime;


	void Update () {

        float translation = speed * Time.deltaTime;
        transform.Translate(direction * translation);
		
	}

    public void Initialize(float speed, Vector3 direction, float fadeTime)
    {
        this.speed = speed;
        this.direction = direction;
        this.fadeTime = fadeTime;

        StartCoroutine(Faded());
    }

    IEnumerator Faded()
    {
        float startAlpha = GetComponent<Text>().color.a;
        // With fadeTime 2 the rate is 0.5, so progress reaches 1 after about 2 seconds. A fadeTime
        // of 0 gives an infinite rate, and the loop ends after one frame.
        float rate = 1.0f / fadeTime;
        float progress = 0.0f;
        while (progress < 1.0)
        {
            Color tmpColor = GetComponent<Text>().color;
            GetComponent<Text>().color = new Color(tmpColor.r, tmpColor.g, tmpColor.b, Mathf.Lerp(startAlpha, 0, progress));
            progress += rate * Time.deltaTime;

            yield return null;
        }
        Destroy(gameObject);
    } 
}
