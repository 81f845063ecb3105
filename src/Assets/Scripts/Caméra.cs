/*
 * Fits the camera's viewport to a 16:9 area once at start, with bars above and below or at the
 * sides, then after every frame's updates moves the camera to the object named Player, clamped to
 * the xMin..xMax and yMin..yMax rectangle. Start must find Player before LateUpdate reads target.
 */
using UnityEngine;


public class Caméra : MonoBehaviour {

	[SerializeField]
    private float xMax;
    [SerializeField]
    private float yMax;
    [SerializeField]
    private float xMin;
    [SerializeField]
    private float yMin;

	private Transform target; 

	void Start () {

        target = GameObject.Find("Player").transform;
        float targetAspeckRatio = 16f / 9f;
        float windowAspeckRatio = (float)Screen.width / (float)Screen.height;
        // This is the window ratio over 16:9. A 4:3 window gives 1.333 / 1.778 = 0.75, so the
        // first branch makes the view full width and 0.75 high, centred with y = 0.125.
        float scaleHeight = windowAspeckRatio / targetAspeckRatio;
        Camera camera = GetComponent<Camera>();

        if( scaleHeight < 1.0f)
        {
            Rect rect = camera.rect;
            rect.width = 1.0f;
            rect.height = scaleHeight;
            rect.x = 0;
            rect.y = (1.0f - scaleHeight) / 2.0f;
            camera.rect = rect;
        }

        else
        {
            float scaleWidth = 1.0f / scaleHeight;

            Rect rect = camera.rect;
            rect.width = scaleWidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scaleWidth) / 2.0f;
            rect.y = 0;
            camera.rect = rect;
        }
		
	}


	void LateUpdate () {

        // X and y are clamped separately, and z is kept so the camera stays at its own depth.
        transform.position = new Vector3(Mathf.Clamp(target.position.x, xMin, xMax), Mathf.Clamp(target.position.y, yMin, yMax), transform.position.z);
		
	}
}
