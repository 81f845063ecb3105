/*
 * Passes the player's rolled hit damage to any collider tagged "Ennemy" that enters this trigger.
 */
using UnityEngine;

public class AttackTrigger : MonoBehaviour
{
    public int dmg = 20;

    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Ennemy")
            other.SendMessageUpwards( "Dodamage", Player.Instance.DoubleAttack());
    }
}
