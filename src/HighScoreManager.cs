/*
 * Shows the stored best score for the active scene. Each frame it raises and saves that best
 * whenever ScoreManager's score passes it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class HighScoreManager : MonoBehaviour {

    /// <summary>
    /// The field is static, so every instance shares it, and each Awake reloads it for the current
    /// scene.
    /// </summary>
    private static int mHighScore;

    private TextMeshProUGUI mText;
    private string mKey = "HIGH_SCORE_";

	// Use this for initialization
	void Awake ()
    {
        mText = GetComponent<TextMeshProUGUI>();
        mKey += SceneManager.GetActiveScene().name;
        // GetInt returns 0 when the scene has no saved entry yet.
        mHighScore = PlayerPrefs.GetInt(mKey, 0);
        mText.text = "Best Score: " + mHighScore;
    }
	
	// Update is called once per frame
	void Update ()
    {
        int currentScore = ScoreManager.getScore();
        if(currentScore > mHighScore)
        {
            mHighScore = currentScore;
            // The new best is written as soon as it is passed; while ScoreManager's tween counts
            // up, this happens in each frame the score rises.
            PlayerPrefs.SetInt(mKey, mHighScore);
            mText.text = "Best Score: " + mHighScore;
        }
	}
}
