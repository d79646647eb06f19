/*
 * On entering its animator state, clears any pending JumpTrigger so it cannot fire later.
 */
using UnityEngine;

public class FallBehaviour : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.ResetTrigger("JumpTrigger");
    }
}
