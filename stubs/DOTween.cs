// A small working replacement for DOTween, which is not served here, written from its callers in
// src/: linear tweens ticked by the player loop, relative end values, restart and yoyo loops, the
// transform shortcuts, and sequences that drive their tweens on their own timeline.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening;

public enum LoopType { Restart, Yoyo }

public enum LogBehaviour { ErrorsOnly }

public delegate T DOGetter<out T>();
public delegate void DOSetter<in T>(T pNewValue);

public abstract class Tween
{
    internal float mDuration;
    internal float mAt;
    int mLoops = 1;
    LoopType mLoopType;
    float mElapsed;

    public Tween SetLoops(int loops, LoopType loopType)
    {
        mLoops = loops;
        mLoopType = loopType;
        return this;
    }

    // Places the tween at a time within one loop.
    internal abstract void Goto(float t);

    // Returns false once the last loop has ended; -1 loops never end.
    internal bool Tick(float dt)
    {
        mElapsed += dt;
        bool done = mLoops >= 0 && mElapsed >= mDuration * mLoops;
        float e = done ? mDuration * mLoops : mElapsed;
        int loop = mDuration > 0f ? (int)(e / mDuration) : 0;
        if (done)
        {
            loop = Math.Max(mLoops - 1, 0);
        }
        float t = e - loop * mDuration;
        Goto(mLoopType == LoopType.Yoyo && loop % 2 == 1 ? mDuration - t : t);
        return !done;
    }
}

public class Tweener : Tween
{
    Func<bool, Action<float>> mStart;
    Action<float> mApply;
    bool mRelative;

    // start takes the start value when the tween first plays and returns how to set a fraction.
    internal Tweener(float duration, Func<bool, Action<float>> start)
    {
        mDuration = duration;
        mStart = start;
    }

    public Tweener SetRelative()
    {
        mRelative = true;
        return this;
    }

    internal override void Goto(float t)
    {
        mApply ??= mStart(mRelative);
        // Fractions are applied as they come, a linear ease, unlike DOTween, whose default ease is
        // OutQuad.
        mApply(mDuration > 0f ? Math.Clamp(t / mDuration, 0f, 1f) : 1f);
    }
}

public class Sequence : Tween
{
    List<Tween> mItems = new List<Tween>();
    float mLastStart;
    float mPosition;

    Sequence Add(Tween t, float at)
    {
        DOTween.sPlaying.Remove(t);
        t.mAt = at;
        mItems.Add(t);
        mDuration = Math.Max(mDuration, at + t.mDuration);
        return this;
    }

    public Sequence Append(Tween t)
    {
        mLastStart = mDuration;
        return Add(t, mDuration);
    }

    public Sequence Join(Tween t) => Add(t, mLastStart);
    public Sequence Insert(float atPosition, Tween t) => Add(t, atPosition);
    public float Duration() => mDuration;

    // Each tween whose span the step crosses is placed, in play order going forward and in
    // reverse order going back.
    internal override void Goto(float t)
    {
        float from = Math.Min(mPosition, t), to = Math.Max(mPosition, t);
        IEnumerable<Tween> order = t >= mPosition ? mItems : Enumerable.Reverse(mItems);
        mPosition = t;
        foreach (Tween item in order.Where(i => i.mAt <= to && i.mAt + i.mDuration >= from).ToList())
        {
            item.Goto(Math.Clamp(t - item.mAt, 0f, item.mDuration));
        }
    }
}

public static class DOTween
{
    internal static List<Tween> sPlaying = new List<Tween>();

    /// <summary>
    /// The body is empty, so all three settings are ignored here, unlike DOTween's Init, which
    /// applies them.
    /// </summary>
    public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

    public static Sequence Sequence() => Play(new Sequence());

    public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
        Make(getter, setter, endValue, duration, (a, b, f) => (int)Math.Round(a + (b - a) * f), (a, b) => a + b);

    public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
        Make(getter, setter, endValue, duration, Vector3.Lerp, (a, b) => a + b);

    internal static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
        Make(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b);

    static Tweener Make<T>(DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add) =>
        Play(new Tweener(duration, relative =>
        {
            T from = get();
            T to = relative ? add(from, end) : end;
            return f => set(lerp(from, to, f));
        }));

    static T Play<T>(T t) where T : Tween
    {
        sPlaying.Add(t);
        return t;
    }

    internal static void Tick(float dt)
    {
        foreach (Tween t in sPlaying.ToList())
        {
            if (!t.Tick(dt))
            {
                sPlaying.Remove(t);
            }
        }
    }
}

public static class ShortcutExtensions
{
    public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
        DOTween.To(() => t.position, v => t.position = v, endValue, duration);

    public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
        DOTween.To(() => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), endValue, duration);

    public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
        DOTween.To(() => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue, duration);

    public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) =>
        DOTween.To(() => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);

    public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
        DOTween.To(() => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), endValue, duration);
}
