/*
 * When the player enters this trigger, freezes them through PlayerMovement.GameClear and shows the
 * clear text; the player object needs a PlayerMovement.
 */
using UnityEngine;

public class GameClearRect : MonoBehaviour {

    public GameObject mGameClearText;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerMovement pm = other.GetComponent<PlayerMovement>();
            pm.GameClear();
            mGameClearText.SetActive(true);
        }
    }
}
