/*
 * Freezes the player during the sand-attack animator state: entry sets the attack flag, stops
 * movement and makes the body kinematic, and exit restores physics.
 */
using UnityEngine;

public class SandAttack : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Player.Instance.SandAttack = true;
        Player.Instance.PlayerRigidBody.velocity = Vector2.zero;
        Player.Instance.PlayerRigidBody.isKinematic = true;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Clears any trigger still set during the attack, so it cannot start the state again.
        animator.ResetTrigger("sandattack");
        Player.Instance.PlayerRigidBody.isKinematic = false;
    }
}
