/*
 * Watches one assigned EnemyHealth. The first time its points reach zero or below, waits two
 * seconds, destroys every object tagged Enemy, shows the clear text and stores 1 in PlayerPrefs
 * under a key for the current scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameClearManager : MonoBehaviour
{
    public GameObject mGameClearText;
    public EnemyHealth mEnemyHealth;

    private string mStageClearKey = "STAGE_CLEAR_";
    private bool mIsCleared;

    private void Update()
    {
        if (!mIsCleared && mEnemyHealth.mCurrentHp <= 0)
        {
            // The flag is set before Exec, so later frames, where the points stay at zero or
            // below, do not start the coroutine again.
            mIsCleared = true;
            Exec();
        }
    }

    public void Exec()
    {
        // The coroutine is started by name, so it has to stay named GameClear.
        StartCoroutine("GameClear");
    }

    IEnumerator GameClear()
    {
        yield return new WaitForSeconds(2);

        GameObject[] gos = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject go in gos)
        {
            Destroy(go);
        }

        mGameClearText.SetActive(true);

        // The key becomes STAGE_CLEAR_ followed by the active scene's name, giving one entry per
        // scene.
        mStageClearKey += SceneManager.GetActiveScene().name;
        PlayerPrefs.SetInt(mStageClearKey, 1);
    }
}
