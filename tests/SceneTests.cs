/*
 * Checks scene setup and the smaller scripts: the stage's load-time log and frame cap, the camera
 * viewport for two window shapes, the title's replayed attack, enemy spawning, and the player
 * state machine's transitions. Each test builds its scene, advances it with Play and reads
 * components back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : GameTest
{
    [Fact]
    public void StageLoadLogsTheEnemiesTotalScoreAndCapsTheFrameRate()
    {
        // The log is captured only while the stage is built, and stdout is restored before the
        // asserts so that later output stays out of it.
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // Starting from -1 shows that building the stage is what sets the cap to 50.
        Application.targetFrameRate = -1;
        new Stage();
        Console.SetOut(stdout);
        Assert.Contains("Total enemy score: 850", log.ToString());
        Assert.Equal(50, Application.targetFrameRate);
    }

    /// <summary>
    /// 800 by 600 (4:3) gets a full-width viewport 0.75 high with 0.125 bands above and below, and
    /// 2560 by 720 gets one half as wide with 0.25 bands at the sides; both match a 16:9 view.
    /// </summary>
    [Theory]
    [InlineData(800, 600, 0f, 0.125f, 1f, 0.75f, 400f)]
    [InlineData(2560, 720, 0.25f, 0f, 0.5f, 1f, 360f)]
    public void TheCameraLetterboxesANarrowWindowAndPillarboxesAWideOne(int width, int height, float x, float y, float w, float h, float size)
    {
        (Screen.width, Screen.height) = (width, height);
        Camera cam = new Stage().mCamera.GetComponent<Camera>();
        Assert.Equal(new[] { x, y, w, h, size }, new[] { cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height, cam.orthographicSize });
    }

    [Fact]
    public void TheTitlePlayerReplaysItsAttackEverySevenSeconds()
    {
        // The attack shows after the first step, has ended 345 steps later and is back after four
        // more, so it replays within 350 steps; 350 steps after that it is attacking again.
        GameObject player = new Title().mAnim.gameObject;
        Play("1");
        Assert.Equal("Attack", State(player));
        Play("345");
        Assert.Equal("Idle", State(player));
        Play("4");
        Assert.Equal("Attack", State(player));
        Play("350");
        Assert.Equal("Attack", State(player));
    }

    [Fact]
    public void EnemyManagerSpawnsACopyOfThePrefabEachIntervalWhileThePlayerLives()
    {
        Stage stage = new Stage();
        // 149 steps leave only the stage's four enemies, and the 150th step spawns the fifth.
        Play("149");
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Play("1");
        GameObject copy = GameObject.FindGameObjectsWithTag("Enemy").Last();
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Enemy").Length);
        // The copy sits where the prefab is, and its health bar is parented to the copy's own
        // transform.
        Assert.Equal(stage.mPrefab.transform.position, copy.transform.position);
        Assert.Same(copy.transform, copy.GetComponent<EnemyHealth>().mHpSlider.transform.parent);
        // With the player's hp at 0, 300 more steps spawn nothing.
        stage.mPlayer.GetComponent<PlayerHealth>().mCurrentHp = 0;
        Play("300");
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Enemy").Length);
    }

    [Fact]
    public void ThePlayerStateMachineTransitsOnlyToRegisteredStates()
    {
        string calls = "";
        PlayerStateMgr mgr = new PlayerStateMgr();
        PlayerState ground = new PlayerStateGround { OnExit = () => calls += "exit ground;", OnExec = () => calls += "exec ground;" };
        PlayerState jump = new PlayerStateJump { OnEnter = () => calls += "enter jump;", OnExec = () => calls += "exec jump;" };
        mgr.AddState(ground);
        mgr.AddState(jump);
        mgr.SetCurrentState(ground);
        mgr.Execute();
        // Fall was never added, so this transition is ignored: ground stays current and gets no
        // exit call.
        mgr.TransitState(new PlayerStateFall());
        Assert.Same(ground, mgr.GetCurrentState());
        mgr.TransitState(jump);
        mgr.Execute();
        // The trace shows that the old state's exit runs before the new state's enter, and that
        // only the current state executes.
        Assert.Equal("exec ground;exit ground;enter jump;exec jump;", calls);
    }
}
