/*
 * Drives a whole stage through scripted input: running and facing, the following camera, jumps,
 * the pit and the goal, punches, enemy chases and attacks, damage to both sides, deaths and the
 * boss's clear. Each test gets a fresh Stage from the constructor and reads the player through the
 * X and FacesRight helpers. The timing asserts count steps of Play, fifty of which the test names
 * treat as a second.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : GameTest
{
    readonly Stage mStage;
    readonly GameObject mPlayer;
    readonly PlayerHealth mHealth;

    public StageTests()
    {
        mStage = new Stage();
        mPlayer = mStage.mPlayer;
        mHealth = mPlayer.GetComponent<PlayerHealth>();
    }

    float X => mPlayer.transform.position.x;
    /// <summary>
    /// The forward axis is turned by the player's rotation, and an x above 0.99 means facing almost
    /// exactly along +x; facing -x gives about -1.
    /// </summary>
    bool FacesRight => (mPlayer.transform.rotation * Vector3.forward).x > 0.99f;

    /// <summary>
    /// Steps at most 300 times and checks done before each step, so a condition that already holds
    /// plays nothing; if it never holds, the loop just stops and the asserts that follow fail.
    /// </summary>
    static void PlayUntil(System.Func<bool> done, string line = "1")
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Play(line);
        }
    }

    [Fact]
    public void LeftOrRightRunsThePlayerAtItsSpeedTurnedThatWayAndEscQuits()
    {
        // Five steps come first so the measured ten start from a running player; the 1 unit they
        // cover is the running speed.
        Play("5 left");
        float x = X;
        Play("10 left");
        Assert.Equal(-1f, X - x, 2);
        Assert.False(FacesRight);
        // After turning right and fifty steps without input, the player stands still, so ten more
        // steps leave x unchanged.
        Play("10 right", "50");
        x = X;
        Play("10");
        Assert.True(FacesRight);
        Assert.Equal(x, X);
        // Esc makes Host.Play return false, which signals the quit.
        Assert.False(Host.Play("1 esc"));
    }

    [Fact]
    public void TheCameraFollowsSmoothlyAtItsStartingOffset()
    {
        Play("30 right");
        // Mid-run the camera trails the player by between 0.5 and 2 units instead of keeping its
        // offset exactly.
        Assert.InRange(X - mStage.mCamera.transform.position.x, 0.5f, 2f);
        Play("200");
        // After 200 steps without input it has settled at the offset (0, 3, -10), compared at two
        // decimals through ToString.
        Assert.Equal((mPlayer.transform.position + new Vector3(0, 3, -10)).ToString(), mStage.mCamera.transform.position.ToString());
    }

    [Fact]
    public void AJumpRisesMovesAtTheAirSpeedFallsLandsAndIdleClearsPendingTriggers()
    {
        // The jump's first six steps are skipped so the ten measured steps are all airborne: they
        // cover 0.8 units, against 1 when running on the ground.
        Play("5 right", "1 right jump", "6 right");
        float x = X;
        Play("10 right");
        Assert.Equal(0.8f, X - x, 2);
        Assert.True(mPlayer.transform.position.y > 0.5f);
        // Setting the trigger mid-air checks that landing clears it; it is set again before idle
        // to check that idle clears it too.
        Anim(mPlayer).SetTrigger("JumpTrigger");
        HashSet<string> states = new HashSet<string>();
        PlayUntil(() =>
        {
            states.Add(State(mPlayer));
            return State(mPlayer) == "Land";
        });
        Assert.Contains("Fall", states);
        Assert.Equal("Land", State(mPlayer));
        Assert.False(Anim(mPlayer).GetBool("JumpTrigger"));
        Anim(mPlayer).SetTrigger("JumpTrigger");
        Play("15");
        Assert.Equal("Idle", State(mPlayer));
        Assert.False(Anim(mPlayer).GetBool("JumpTrigger"));
        Assert.Equal(0f, mPlayer.transform.position.y, 2);
    }

    [Fact]
    public void ThePlayerOrAnEnemyFallingIntoThePitDiesAndTheCameraStops()
    {
        // Both are placed just short of the pit; running right continues until the player's hp
        // reaches 0, and then both must be dead.
        mPlayer.transform.position = new Vector3(18, 0, 0);
        GameObject enemy = Enemy("Enemy2");
        enemy.transform.position = new Vector3(21, 0, 0);
        PlayUntil(() => mHealth.mCurrentHp <= 0, "1 right");
        Assert.False(mStage.mCamera.GetComponent<CameraMovement>().enabled);
        Assert.True(mStage.mOverlay.color.a > 0.4f);
        Assert.True(Anim(mPlayer).GetBool("IsDead"));
        Assert.True(Anim(enemy).GetBool("IsDead"));
    }

    [Fact]
    public void ReachingTheGoalShowsTheClearText()
    {
        // Starting at 47 puts the goal within 40 steps of running.
        mPlayer.transform.position = new Vector3(47, 0, 0);
        Play("40 right");
        Assert.True(mStage.mClearText.activeSelf);
        float x = X;
        Play("40 right");
        // Once the clear text shows, running on moves the player too little to change x at one
        // decimal.
        Assert.Equal(x, X, 1);
    }

    [Fact]
    public void EachPunchThatMeetsAnEnemyInsideItsWindowHurtsItOnce()
    {
        GameObject e = Enemy("Enemy1");
        // Enemy1 is frozen 1.2 units to the player's right, so only the punches change its hp.
        e.GetComponent<EnemyMovement>().enabled = false;
        e.transform.position = new Vector3(1.2f, 0, 0);
        EnemyHealth enemy = e.GetComponent<EnemyHealth>();
        // Two presses one step apart chain the combo to its second attack.
        Play("1 fire", "1 fire", "1");
        Assert.Equal(2, Anim(mPlayer).GetInteger("Attack"));
        // Left input during the punches leaves x at 0, and by now the first punch has taken 10 hp
        // off the enemy.
        Play("15 left");
        Assert.Equal(0f, X);
        Assert.Equal(20, enemy.mCurrentHp);
        // The hit effect plays at the contact point shown, between the player at 0 and the enemy
        // at 1.2.
        Assert.Equal("(0.90, 1.00, 0.00)", mStage.mPlayerHit.transform.position.ToString());
        Assert.True(mStage.mPlayerHit.isPlaying);
        Play("30");
        // The combo's second punch has landed 30 steps later, for another 10.
        Assert.Equal(10, enemy.mCurrentHp);
        // Moving the attack window's start to 0.7 keeps it from opening within the next 31 steps,
        // so this punch deals nothing.
        mPlayer.transform.GetChild(0).GetComponent<PlayerAttackArea>().mAttackStartTime = 0.7f;
        Play("1 fire", "30");
        Assert.Equal(10, enemy.mCurrentHp);
    }

    [Fact]
    public void EnemiesChaseThePlayerNearTheirSpawnPointAttackInReachAndStopWhileHurt()
    {
        GameObject e = Enemy("Enemy1");
        // With the player at 0, 50 steps leave Enemy1 on its spawn point at x 12.
        Play("50");
        Assert.Equal(12f, e.transform.position.x);
        // At x 9 the player is near enough to be chased, and the enemy stops to attack between 0.5
        // and 1.5 units away.
        mPlayer.transform.position = new Vector3(9, 0, 0);
        PlayUntil(() => Anim(e).GetInteger("Attack1") > 0);
        Assert.InRange(e.transform.position.x - 9, 0.5f, 1.5f);
        // 51 steps later that attack has ended, and after 22 more the enemy has closed to within
        // 0.5.
        Play("51");
        Assert.Equal(0, Anim(e).GetInteger("Attack1"));
        Play("22");
        Assert.InRange(e.transform.position.x - 9, 0f, 0.5f);
        // A hit stops the enemy: there is no new attack for 24 steps, then one within 5 more.
        e.GetComponent<EnemyHealth>().TakeDamage(1, Vector3.zero);
        Play("24");
        Assert.Equal(0, Anim(e).GetInteger("Attack1"));
        Play("5");
        Assert.Equal(1, Anim(e).GetInteger("Attack1"));
    }

    [Fact]
    public void EnemiesOfTwoOrThreeAttacksPickOneOfThem()
    {
        // Seeding makes the enemies' random picks the same on every run, so 1500 steps reliably
        // see each attack.
        Random.InitState(1);
        mPlayer.transform.position = new Vector3(15, 0, 0);
        Enemy("Enemy3").transform.position = new Vector3(15.5f, 0, 0);
        HashSet<string> two = new HashSet<string>(), three = new HashSet<string>();
        for (int i = 0; i < 1500; i++)
        {
            Play("1");
            two.Add(State(Enemy("Enemy2")));
            three.Add(State(Enemy("Enemy3")));
        }
        // Only states starting with Attack are compared, sorted, so idle and movement states don't
        // matter.
        Assert.Equal(new[] { "Attack1", "Attack2" }, two.Where(s => s.StartsWith("Attack")).OrderBy(s => s));
        Assert.Equal(new[] { "Attack1", "Attack2", "Attack3" }, three.Where(s => s.StartsWith("Attack")).OrderBy(s => s));
    }

    [Fact]
    public void AnEnemyHitTakesThePlayersHpAndBarDownFlashesAndLocksMovementUntilIdle()
    {
        // Standing at 10.5 puts the player within reach of an enemy, which hits for 10.
        mPlayer.transform.position = new Vector3(10.5f, 0, 0);
        PlayUntil(() => mHealth.mCurrentHp < 100);
        Assert.Equal(90, mHealth.mCurrentHp);
        Assert.Equal(90f, mHealth.mHpSlider.value);
        Assert.True(mStage.mOverlay.color.a > 0.4f);
        // Twenty steps of left input are ignored while the hurt state lasts; ten more then move
        // the player left.
        Play("20 left");
        Assert.Equal(10.5f, X, 2);
        Play("10 left");
        Assert.True(X < 10.4f);
    }

    [Fact]
    public void AnEnemyAtZeroHpDiesScoresAndIsGoneOneAndAHalfSecondsLater()
    {
        GameObject e = Enemy("Enemy1");
        Transform bar = e.GetComponent<EnemyHealth>().mHpSlider.transform;
        Play("1");
        // The enemy's bar faces the camera: its forward axis equals the unit vector from the bar
        // to the camera.
        Assert.Equal((mStage.mCamera.transform.position - bar.position).normalized.ToString(), (bar.rotation * Vector3.forward).ToString());
        e.GetComponent<EnemyHealth>().TakeDamage(30, Vector3.zero);
        Assert.True(Anim(e).GetBool("IsDead"));
        Assert.True(e.GetComponent<Rigidbody>().isKinematic);
        Assert.All(e.GetComponents<Collider>(), c => Assert.False(c.enabled));
        // The dead enemy is still there after 74 steps, with its 100 points already scored, and it
        // is gone one step later.
        Play("74");
        Assert.True(e);
        Assert.Equal(100, ScoreManager.getScore());
        Play("1");
        Assert.False(e);
    }

    [Fact]
    public void ThePlayersDeathStopsItShowsGameOverTwoSecondsLaterAndIgnoresLaterHits()
    {
        // At 10 hp, the first enemy hit kills the player.
        mHealth.mCurrentHp = 10;
        mPlayer.transform.position = new Vector3(10.5f, 0, 0);
        PlayUntil(() => mHealth.mCurrentHp <= 0);
        Assert.True(Anim(mPlayer).GetBool("IsDead"));
        // For 99 steps after death, left input is ignored and game over is not shown yet; it
        // appears on the 100th step.
        Play("99 left");
        Assert.Equal(10.5f, X, 2);
        Assert.False(mStage.mGameOverText.activeSelf);
        Play("1");
        Assert.True(mStage.mGameOverText.activeSelf);
        // Later hits leave hp at 0 rather than driving it below.
        Play("300");
        Assert.Equal(0, mHealth.mCurrentHp);
    }

    [Fact]
    public void TheBossesDeathClearsTheStageTwoSecondsLater()
    {
        // 60 damage kills the boss; the clear follows on the 101st step, with every enemy removed
        // and the clear recorded under the Stage scene's key.
        mStage.mBoss.TakeDamage(60, Vector3.zero);
        Play("100");
        Assert.False(mStage.mClearText.activeSelf);
        Play("1");
        Assert.True(mStage.mClearText.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Assert.Equal(1, PlayerPrefs.GetInt("STAGE_CLEAR_Stage", 0));
    }
}
