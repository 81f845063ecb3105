/*
 * Sight trigger for a parent Momie. When the Player enters and is not hiding, the Momie's Target
 * becomes the Player object, and leaving clears it.
 */
using UnityEngine;

public class EnnemySight : MonoBehaviour
{

    [SerializeField]
    private Collider2D momivisionTrigger;
    Momie momie;

    // Use this for initialization
    void Start()
    {

        momie = GetComponentInParent<Momie>();

    }

    // Update is called once per frame
    void Update()
    {
        // Re-enabled every frame, so turning the trigger off on entry lasts only until the next
        // Update.
        momivisionTrigger.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            if (!Player.Instance.Hidding)
            {
                momie.Target = GameObject.Find("Player");
            }

            momivisionTrigger.enabled = false;
        }


    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            momie.Target = null;
        }
    }
}
