/*
 * Heal pickup that gives the Player 5 through HealMe on first touch and then destroys itself. If
 * untouched, it destroys itself after 10 seconds.
 */
using UnityEngine;

public class heal : MonoBehaviour {

    private float bornSince;
    private bool jobDone;
    private Animator healAnimator;

    // Use this for initialization
    void Start () {

        healAnimator = GetComponent<Animator>();

    }

    // Update is called once per frame
    void Update () {

        bornSince += Time.deltaTime;

        if (bornSince > 10)
        {
            death();
        }

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Destroy takes effect only at the end of the frame, so jobDone blocks a second heal from
        // another trigger in the same frame.
        if ((other.tag == "Player") && (!jobDone))
        {
            Player.Instance.HealMe(5);
            jobDone = true;
            death();
        }

    }

    void death()
    {
        Destroy(this.gameObject);
    }   
}
