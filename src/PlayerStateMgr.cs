/*
 * Keeps a list of PlayerState objects and one current state. A state has to be added with AddState
 * before SetCurrentState or TransitState will take it. SetCurrentState switches without callbacks,
 * while TransitState runs the old state's OnExit and then the new state's OnEnter. Execute passes
 * each call on to the current state.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerStateMgr
{
    private PlayerState mCurrentState;
    private List<PlayerState> mStateList = new List<PlayerState>();

    public void AddState(PlayerState state)
    {
        // Null and duplicate states are ignored; Contains compares references, because PlayerState
        // does not override Equals.
        if (state == null || mStateList.Contains(state))
        {
            return;
        }
        mStateList.Add(state);
    }

    public PlayerState GetCurrentState()
    {
        return mCurrentState;
    }

    public void SetCurrentState(PlayerState state)
    {
        if (state == null || !mStateList.Contains(state))
        {
            return;
        }
        mCurrentState = state;
    }

    public void TransitState(PlayerState targetState)
    {
        if (targetState == null || !mStateList.Contains(targetState))
        {
            return;
        }
        if (mCurrentState != null && mCurrentState.OnExit != null)
        {
            mCurrentState.OnExit();
        }
        // Moving to the state that is already current still runs its OnExit and then its OnEnter.
        mCurrentState = targetState;
        if (mCurrentState.OnEnter != null)
        {
            mCurrentState.OnEnter();
        }
    }

    public void Execute()
    {
        // Until a state has been set, Execute does nothing.
        if(mCurrentState != null)
        {
            mCurrentState.Execute();
        }
    }
}
