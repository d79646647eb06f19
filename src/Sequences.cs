/*
 * Builds a DOTween sequence at Start. The target moves up to y 2 while turning to 135 degrees on
 * y, then squashes to a y scale of 0.2, with a relative x move of 4 across the whole span. The
 * sequence plays four times and reverses direction each time.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour {

    public Transform target;

	// Use this for initialization
	void Start () {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(target.DOMoveY(2, 1));
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1));
        mySequence.Append(target.DOScaleY(0.2f, 1));
        // Duration() is read after both appends, so the x move lasts the full 2 seconds; inserting
        // it at 0 does not make the sequence longer.
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
        mySequence.SetLoops(4, LoopType.Yoyo);
    }
    
}
