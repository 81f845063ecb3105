using UnityEngine;

public class ShowCursorFalse : MonoBehaviour {

    // Use this for initialization
    void Start () {

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

    }
	
	// Update is called once per frame
	void Update () {

        // Applying this every frame keeps the cursor hidden and locked even if something else
        // changes it.
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

    }
}
