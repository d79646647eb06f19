// Stand-in for the engine's Animator and its controller asset: int, bool and trigger parameters,
// states with a clip length and their StateMachineBehaviours, and transitions on the parameters or
// at the clip's end. Clips animate nothing here; the host moves what a clip would.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class StateMachineBehaviour : Object
{
    public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
}

public struct AnimatorStateInfo
{
    public string name;
    public float normalizedTime;

    public bool IsName(string name) => this.name == name;
}

// Filled by the host as the controller asset would be; the first state added is the default one.
public class AnimatorController
{
    internal List<AnimatorState> mStates = new List<AnimatorState>();
    public AnimatorState anyState = new AnimatorState();

    public AnimatorState AddState(string name, float length, params StateMachineBehaviour[] behaviours)
    {
        AnimatorState s = new AnimatorState { name = name, length = length, behaviours = behaviours };
        mStates.Add(s);
        return s;
    }
}

public class AnimatorState
{
    public string name;
    public float length;
    public StateMachineBehaviour[] behaviours;
    internal List<(string to, string conditions, bool atEnd)> mTransitions = new List<(string, string, bool)>();

    // Conditions: "Name" (set), "!Name" (not set) or "Name>N", joined by '&'; atEnd waits for the
    // clip's end. The any state's transitions never lead back to the current state.
    public AnimatorState To(string to, string conditions, bool atEnd = false)
    {
        mTransitions.Add((to, conditions, atEnd));
        return this;
    }
}

public class Animator : Behaviour
{
    public AnimatorController runtimeAnimatorController;
    Dictionary<string, int> mParams = new Dictionary<string, int>();
    HashSet<string> mTriggers = new HashSet<string>();
    AnimatorState mState;
    float mTime;

    public int GetInteger(string name) => mParams.TryGetValue(name, out int v) ? v : 0;
    public void SetInteger(string name, int value) => mParams[name] = value;
    public bool GetBool(string name) => GetInteger(name) != 0;
    public void SetBool(string name, bool value) => mParams[name] = value ? 1 : 0;

    public void SetTrigger(string name)
    {
        mTriggers.Add(name);
        mParams[name] = 1;
    }

    public void ResetTrigger(string name)
    {
        mTriggers.Add(name);
        mParams[name] = 0;
    }

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
    {
        if (mState == null)
        {
            Enter(runtimeAnimatorController.mStates[0]);
        }
        return new AnimatorStateInfo { name = mState.name, normalizedTime = mTime / mState.length };
    }

    void Enter(AnimatorState state)
    {
        mState = state;
        mTime = 0f;
        foreach (StateMachineBehaviour b in state.behaviours)
        {
            b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }
    }

    // Runs after the scripts' Update, as the engine's animation update does; one transition a frame.
    void LateUpdate()
    {
        GetCurrentAnimatorStateInfo(0);
        mTime += Time.deltaTime;
        var transitions = runtimeAnimatorController.anyState.mTransitions.Where(t => t.to != mState.name).Concat(mState.mTransitions);
        foreach (var t in transitions)
        {
            string[] conditions = t.conditions?.Split('&') ?? new string[0];
            if ((!t.atEnd || mTime >= mState.length) && conditions.All(Holds))
            {
                // A trigger is used up by the transition that it fires.
                foreach (string c in conditions.Where(mTriggers.Contains))
                {
                    mParams[c] = 0;
                }
                Enter(runtimeAnimatorController.mStates.First(s => s.name == t.to));
                return;
            }
        }
    }

    bool Holds(string condition)
    {
        if (condition[0] == '!')
        {
            return GetInteger(condition.Substring(1)) == 0;
        }
        string[] p = condition.Split('>');
        return p.Length > 1 ? GetInteger(p[0]) > int.Parse(p[1]) : GetInteger(condition) != 0;
    }

    internal override Component Clone()
    {
        Animator a = (Animator)base.Clone();
        a.mParams = new Dictionary<string, int>(mParams);
        a.mTriggers = new HashSet<string>(mTriggers);
        return a;
    }
}
