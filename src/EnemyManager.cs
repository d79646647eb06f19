/*
 * Every mSpawnTime seconds, starting one interval after Start, creates a copy of mEnemy at that
 * object's own position and rotation. It skips the copy once the player's points are at zero or
 * below.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public GameObject mPlayer;
    public GameObject mEnemy;
    public float mSpawnTime = 3;

    private PlayerHealth mPlayerHealth;

    // Use this for initialization
    void Start ()
    {
        // InvokeRepeating finds Spawn by its name, so renaming the method stops spawning without
        // any error.
        InvokeRepeating("Spawn", mSpawnTime, mSpawnTime);
        mPlayerHealth = mPlayer.GetComponent<PlayerHealth>();
    }
	
	void Spawn ()
    {
        if(mPlayerHealth.mCurrentHp <= 0f)
        {
            return;
        }

        Instantiate(mEnemy, mEnemy.transform.position, mEnemy.transform.rotation);
    }
}
