/*
 * Defines a base state whose enter, execute and exit actions are delegates set from outside, plus
 * empty subclasses that only give each state its own type. Execute runs OnExec if one is set, and
 * PlayerStateMgr calls OnEnter and OnExit on transitions.
 */
using UnityEngine;


public abstract class PlayerState
{
    public delegate void EnterDelegate();
    public delegate void ExecDelegate();
    public delegate void ExitDelegate();

    /// <summary>
    /// Any of these delegates may be null; every caller shown checks before invoking.
    /// </summary>
    public EnterDelegate OnEnter;
    public ExecDelegate OnExec;
    public ExitDelegate OnExit;

    public virtual void Execute()
    {
        if (OnExec != null)
        {
            OnExec();
        }
    }
}

public class PlayerStateGround : PlayerState
{
}

public class PlayerStateAir : PlayerState
{
}

public class PlayerStateRun : PlayerState
{
}

public class PlayerStateJump : PlayerState
{
}

public class PlayerStateFall : PlayerState
{
}

public class PlayerStateLand : PlayerState
{
}

public class PlayerStateAttack : PlayerState
{
}

public class PlayerStateDamage : PlayerState
{
}

public class PlayerStateDead : PlayerState
{
}
