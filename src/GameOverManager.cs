/*
 * Exec starts a coroutine, by name, that shows the game-over text two seconds later; PlayerHealth
 * calls Exec when the player dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverManager : MonoBehaviour {

    public GameObject mGameOverText;

	public void Exec()
    {
        StartCoroutine("GameOver");
    }

    IEnumerator GameOver()
    {
        yield return new WaitForSeconds(2);

        mGameOverText.SetActive(true);
    }
}
