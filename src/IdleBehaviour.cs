/*
 * On entering its animator state, clears pending jump and land triggers and zeroes the Attack and
 * Damage counters. PlayerMovement then stops treating the player as attacking, and PlayerHealth
 * lets the player move again.
 */
using UnityEngine;

public class IdleBehaviour : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.ResetTrigger("JumpTrigger");
        animator.ResetTrigger("LandTrigger");

        animator.SetInteger("Attack", 0);
        animator.SetInteger("Damage", 0);
    }
}
