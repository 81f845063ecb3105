/*
 * Moves a sand effect at a constant speed along the direction given to Initialize, then destroys
 * its object when FinishSand runs.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class SandAttackEffect : MonoBehaviour
{
    [SerializeField]
    private float speed;
    private Rigidbody2D myRigidbody;
    private Vector2 direction;

    private void Start()
    {
        myRigidbody = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        // Velocity is set again on every physics step, so direction (1,0) with speed 5 gives
        // (5,0); before Initialize is called, direction is zero and the effect stays still.
        myRigidbody.velocity = direction * speed;
    }

    public void Initialize(Vector2 direction)
    {
        this.direction = direction;
    }

    private void FinishSand()
    {
        Destroy(gameObject); 
    }
}
