/*
 * Turns off collision between the Player's box collider and this object's box collider while the
 * player is in the trigger, and turns it back on when they leave.
 */
using UnityEngine;

public class ignoreCollision : MonoBehaviour {

    private BoxCollider2D CoolCollider2D;

	// Use this for initialization
	void Start () {
        CoolCollider2D = GetComponent<BoxCollider2D>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            // Needs Start to have cached the collider, and Player.Instance with PlayerBoxCollider
            // set.
            Physics2D.IgnoreCollision(Player.Instance.PlayerBoxCollider, CoolCollider2D, true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            Physics2D.IgnoreCollision(Player.Instance.PlayerBoxCollider, CoolCollider2D, false);
        }
    }
}
