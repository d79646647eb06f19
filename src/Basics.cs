/*
 * Starts DOTween and then two endless yoyo tweens that move cubeA and cubeB by the same relative
 * offset of (-2, 2, 0) over one second. One tween uses the DOMove shortcut and the other uses a
 * getter and setter.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour {

    public Transform cubeA;
    public Transform cubeB;

	// Use this for initialization
	void Start () {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
	}
	
}
