/*
 * Once, at Awake, adds up mScore over every object tagged Enemy and logs the total; each such
 * object needs an EnemyHealth component.
 */
using UnityEngine;

public class EnemyCalcTotalScore : MonoBehaviour {

    private void Awake()
    {
        int score = 0;
        GameObject[] goes = GameObject.FindGameObjectsWithTag("Enemy");
        foreach(GameObject go in goes)
        {
            score += go.GetComponent<EnemyHealth>().mScore;
        }
        Debug.Log(string.Format("Total enemy score: {0}", score));
    }
}
