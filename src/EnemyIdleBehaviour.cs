/*
 * On entering its animator state, sets the Damage counter and the three Attack counters to zero,
 * so EnemyMovement sees the enemy as neither hurt nor attacking.
 */
using UnityEngine;

public class EnemyIdleBehaviour : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("Damage", 0);
        animator.SetInteger("Attack1", 0);
        animator.SetInteger("Attack2", 0);
        animator.SetInteger("Attack3", 0);
    }
}
