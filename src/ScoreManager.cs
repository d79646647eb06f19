using UnityEngine;
using DG.Tweening;
using TMPro;

public class ScoreManager : MonoBehaviour {

    /// <summary>
    /// Static, so enemies can add to it without a reference; Awake resets it when a scene loads.
    /// </summary>
    private static int mScore;

    private TextMeshProUGUI mText;

    private void Awake()
    {
        mText = GetComponent<TextMeshProUGUI>();
        mScore = 0;
        mText.text = "SCORE: " + mScore;
    }

    void Update()
    {
        mText.text = "SCORE: " + mScore;
    }

    public static void IncScore(int score)
    {
        // Each tween adds only its own steps to mScore, so increases that overlap are all kept.
        int added = 0;
        DOTween.To(() => added, x => { mScore += x - added; added = x; }, score, 0.5f);
    }

    public static int getScore()
    {
        return mScore;
    }
}
