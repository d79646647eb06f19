/*
 * Declares a state machine behaviour with no overridden callbacks, so its state gets no extra
 * behaviour.
 */
using UnityEngine;

public class AttackPunchRBehaviour : StateMachineBehaviour
{
}
