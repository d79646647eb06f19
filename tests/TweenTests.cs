/*
 * Checks the score counter and the best score kept in player prefs per scene, and two tweened
 * scenes: cubes moving back and forth without end, and a target whose sequence plays forward and
 * back. Poses are asserted after given step counts through the two-decimal ToString forms.
 */
using UnityEngine;
using Xunit;

public class TweenTests : GameTest
{
    [Fact]
    public void KillsCountTheScoreUpAndTheBestScoreOfTheSceneIsKeptForTheNextRun()
    {
        // Only the key named after the stage's scene is read as its best, so the Title value of
        // 900 never shows.
        PlayerPrefs.SetInt("HIGH_SCORE_Stage", 50);
        PlayerPrefs.SetInt("HIGH_SCORE_Title", 900);
        Stage stage = new Stage();
        Assert.Equal("Best Score: 50", Host.Text(stage.mBest));
        Enemy("Enemy1").GetComponent<EnemyHealth>().TakeDamage(30, Vector3.zero);
        Play("5");
        Enemy("Enemy2").GetComponent<EnemyHealth>().TakeDamage(30, Vector3.zero);
        Play("10");
        // The two kills are worth 200 together, and the score counts up to that total: partway
        // after ten steps, complete after twenty more, by which point it is also the best a new
        // Stage shows.
        Assert.InRange(ScoreManager.getScore(), 51, 199);
        Play("20");
        Assert.Equal("SCORE: 200", Host.Text(stage.mScore));
        Assert.Equal("Best Score: 200", Host.Text(new Stage().mBest));
    }

    [Fact]
    public void BasicsYoyosBothCubesForEver()
    {
        TweenScene scene = new TweenScene();
        string Cubes() => $"{scene.mCubeA.position}{scene.mCubeB.position}";
        // Each half of the cube cycle takes 50 steps: at the top after 50, halfway down at 75,
        // back at the start by 600 and at the top again 50 steps later.
        Play("50");
        Assert.Equal("(-5.00, 2.00, 0.00)(1.00, 2.00, 0.00)", Cubes());
        Play("25");
        Assert.Equal("(-4.00, 1.00, 0.00)(2.00, 1.00, 0.00)", Cubes());
        Play("525");
        Assert.Equal("(-3.00, 0.00, 0.00)(3.00, 0.00, 0.00)", Cubes());
        Play("50");
        Assert.Equal("(-5.00, 2.00, 0.00)(1.00, 2.00, 0.00)", Cubes());
    }

    [Fact]
    public void SequencesRisesTurnsFlattensAndSlidesThenYoyosBackFourTimes()
    {
        Transform t = new TweenScene().mTarget;
        string Pose() => $"{t.position}{t.eulerAngles}{t.localScale}";
        string start = Pose();
        // The first 50 steps rise to y 2 and turn to 135 degrees, and the next 50 slide to x 4 and
        // flatten the y scale to 0.2; 100 steps back return to the start, and later plays repeat
        // those legs.
        Play("50");
        Assert.Equal("(2.00, 2.00, 0.00)(0.00, 135.00, 0.00)(1.00, 1.00, 1.00)", Pose());
        Play("50");
        Assert.Equal("(4.00, 2.00, 0.00)(0.00, 135.00, 0.00)(1.00, 0.20, 1.00)", Pose());
        Play("100");
        Assert.Equal(start, Pose());
        Play("100");
        Assert.Equal("(4.00, 2.00, 0.00)", t.position.ToString());
        Play("300");
        Assert.Equal(start, Pose());
    }
}
