/*
 * Plays an attack on a loop: a coroutine, started by name, sets the Animator's Attack trigger at
 * Start and again every seven seconds while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerStartScene : MonoBehaviour
{
    Animator mAnim;

	void Start ()
    {
        mAnim = GetComponent<Animator>();
        StartCoroutine("AttackMotion");
    }

    IEnumerator AttackMotion()
    {
        while(true)
        {
            mAnim.SetTrigger("Attack");
            yield return new WaitForSeconds(7);
        }
            
    }

    void HitStart()
    {
    }

    void HitEnd()
    {
    }
}
