/*
 * Moves a platform back and forth between its start position and positionB's local position at
 * speed units per second. The Player is parented to the platform while inside the trigger, so it
 * rides along.
 */
using UnityEngine;

public class UpDownPlat : MonoBehaviour {

    Vector3 posA, posB, nextPos;

    [SerializeField]
    Transform platForm;

    [SerializeField]
    Transform positionB;

    [SerializeField]
    private float speed;

    private Rigidbody2D MyRigid;

    
    

    void Start () {
        posA = platForm.localPosition;
        posB = positionB.localPosition;

        nextPos = posB;
	}
	
	// Update is called once per frame
	void Update () {
        Move();
		
	}

    void Move()
    {
        platForm.localPosition = Vector3.MoveTowards(platForm.localPosition, nextPos, speed * Time.deltaTime);
        // MoveTowards never overshoots, so the platform gets within 0.1 of the end and then turns.
        if (Vector3.Distance(platForm.localPosition, nextPos) <= 0.1)
        {
            Swap();
        }
    }

    void Swap()
    {
        // Alternates between the two ends. If posA equals posB, the platform stays put.
        nextPos = (nextPos != posA) ? posA : posB;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.transform.parent = platForm.transform;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            other.transform.parent = null;
        }
    }
}
