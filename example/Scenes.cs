// The host's part: each scene built in code from the game's classes as its scene asset would hold
// it (objects, tags, layers, inspector values, references; no art), and typed input played on the
// player loop.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    // "N [left|right] [jump] [fire] [esc]": N frames with the direction held and the presses on the
    // first of them. Returns false once the game has quit.
    public static bool Play(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm. The first word is read as the
        // frame count in the loop below, and int.Parse throws if it is not a number.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // With both left and right typed, left wins (-1). A line with neither sets the axis back
        // to 0, so a direction lasts only for its own line.
        Input.HeldAxes["Horizontal"] = words.Contains("left") ? -1f : words.Contains("right") ? 1f : 0f;
        foreach ((string word, string press) in new[] { ("jump", "Jump"), ("fire", "Fire1"), ("esc", "Escape") })
        {
            if (words.Contains(word))
            {
                // Step clears Pressed at the end of every frame, which is what keeps a press to
                // the first frame. A line of 0 frames runs no Step, so its presses stay for the
                // next line's first frame.
                Input.Pressed.Add(press);
            }
        }
        // HasQuit is checked before each frame, so no frames run after the one that quits. An
        // empty line runs none.
        for (int i = 0; i < (words.Length > 0 ? int.Parse(words[0]) : 0) && !PlayerLoop.HasQuit; i++)
        {
            PlayerLoop.Step();
        }
        return !PlayerLoop.HasQuit;
    }

    /// <summary>
    /// The parent is set before the local position because the stub's parent setter keeps local
    /// values. So x and y are relative to the parent, and z starts at 0.
    /// </summary>
    public static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// AddComponent wakes the object before set runs. While a scene is being built (after Reset,
    /// before Load) no Awake is called, so the values set here are in place when Load calls Awake
    /// and Start.
    /// </summary>
    public static T Add<T>(this GameObject go, Action<T> set) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        set(c);
        return c;
    }

    /// <summary>
    /// Depth along z defaults to 4, so bodies on the z = 0 plane fall inside the box.
    /// </summary>
    public static BoxCollider Box(this GameObject go, float width, float height, bool isTrigger, float depth = 4) =>
        go.Add<BoxCollider>(b => (b.size, b.isTrigger) = (new Vector3(width, height, depth), isTrigger));

    public static string Text(GameObject go) => go.GetComponent<TextMeshProUGUI>().text;
}

// Does what a clip would for a hit collider: turns it on over part of the named state's clip.
public class Swing : MonoBehaviour
{
    public string mState;

    void Update()
    {
        // The collider's object is a child of the body, so its root is the body that carries the
        // Animator.
        AnimatorStateInfo info = transform.root.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        // The collider is open strictly between 30% and 60% of the clip. For the 0.4 s PunchL that
        // is from 0.12 s to 0.24 s after the state is entered; in any other state it is closed.
        GetComponent<Collider>().enabled = info.IsName(mState) && info.normalizedTime > 0.3f && info.normalizedTime < 0.6f;
    }
}

public class Stage
{
    public GameObject mPlayer, mCamera, mPrefab, mScore, mBest, mGameOverText, mClearText;
    public EnemyHealth mBoss;
    public Image mOverlay;
    public ParticleSystem mPlayerHit, mEnemyHit;
    /// <summary>
    /// One controller is made and given to every enemy, the prefab included. Each Animator keeps
    /// its own state and parameters, but they all share the one EnemyIdleBehaviour instance.
    /// </summary>
    readonly AnimatorController mEnemyController = Controller(new EnemyIdleBehaviour(), false);

    public Stage()
    {
        // This must come first: every new GameObject joins the scene list, which would otherwise
        // still hold the last scene's objects.
        PlayerLoop.Reset();
        // GroundA spans x from -10 to 20 and GroundB from 22 to 60 (centre ± half width), both
        // with their top at y = 0. The Pit trigger fills the 2-unit gap from x 20 to 22, from y -5
        // to -3.
        Host.Make("GroundA", 5, -0.5f).Box(30, 1, false).gameObject.layer = LayerMask.NameToLayer("Ground");
        Host.Make("GroundB", 41, -0.5f).Box(38, 1, false).gameObject.layer = LayerMask.NameToLayer("Ground");
        Host.Make("Pit", 21, -4).Box(2, 2, true).gameObject.AddComponent<GameOverArea>();
        Host.Make("GameManager").AddComponent<GameManager>();
        mScore = Text("Score", null);
        mScore.AddComponent<ScoreManager>();
        mBest = Text("BestScore", null);
        mBest.AddComponent<HighScoreManager>();
        mGameOverText = Text("GameOverText", "GAME OVER");
        mClearText = Text("ClearText", "STAGE CLEAR");
        // The goal trigger at x = 50 stands on GroundB and runs from y = -1 to 3.
        Host.Make("Goal", 50, 1).Box(1, 4, true).gameObject.AddComponent<GameClearRect>().mGameClearText = mClearText;
        mPlayerHit = Host.Make("PlayerHit").AddComponent<ParticleSystem>();
        mEnemyHit = Host.Make("EnemyHit").AddComponent<ParticleSystem>();
        // The DamageImage added below goes on this same object, because it finds its Image with
        // GetComponent in Awake.
        mOverlay = Host.Make("DamageImage").AddComponent<Image>();

        // The player starts at x = 0, so Body turns it to face +x.
        mPlayer = Body("Player", 0, "Player", Controller(new IdleBehaviour(), true));
        mPlayer.Add<PlayerMovement>(m => (m.mSpeed, m.mInAirSpeed) = (5f, 4f));
        mPlayer.Add<PlayerHealth>(h =>
        {
            h.mHpSlider = Host.Make("HpBar").AddComponent<Slider>();
            h.mDamageImage = mOverlay.gameObject.AddComponent<DamageImage>();
            h.mGameOverManager = Host.Make("GameOverManager").Add<GameOverManager>(g => g.mGameOverText = mGameOverText);
        });
        foreach (string punch in new[] { "PunchL", "PunchR" })
        {
            // Each punch state gets its own hit area named after it. Swing opens that area by the
            // same name that is given as mAttackAnimName.
            HitArea(mPlayer, punch).Add<PlayerAttackArea>(a => (a.mPower, a.mAttackAnimName, a.mAttackStartTime, a.mAttackEndTime, a.mHitParticle) = (10, punch, 0.2f, 0.8f, mPlayerHit));
        }

        mCamera = Host.Make("Main Camera", 0, 3, null, "MainCamera");
        // Make places objects at z = 0, so the camera's z of -10 is set afterward, 10 units back
        // from the plane the bodies move on.
        mCamera.transform.localPosition = new Vector3(0, 3, -10);
        mCamera.AddComponent<Camera>();
        mCamera.Add<FixAspect>(f => (f.mWidth, f.mHeight) = (16, 9));
        mCamera.AddComponent<CameraMovement>().mTarget = mPlayer.transform;

        // Enemies start at x = 12, 16 and 28 and the boss at 36, all facing -x toward the player.
        // The last two arguments are hp, then score.
        Enemy("Enemy1", 12, EnemyMovement.AttackType.ATTACK_1, 30, 100);
        Enemy("Enemy2", 16, EnemyMovement.AttackType.ATTACK_1_2, 30, 100);
        Enemy("Enemy3", 28, EnemyMovement.AttackType.ATTACK_1_2_3, 30, 150);
        mBoss = Enemy("Boss", 36, EnemyMovement.AttackType.ATTACK_1_2_3, 60, 500).GetComponent<EnemyHealth>();
        mPrefab = Enemy("Enemy", 44, EnemyMovement.AttackType.ATTACK_1_2, 30, 100);
        // The enemy at x = 44 is taken out of play with its children, as a prefab asset. Load does
        // not wake it, it gets no updates and Status does not count it; EnemyManager receives it
        // as mEnemy.
        PlayerLoop.KeepAsAsset(mPrefab);
        Host.Make("EnemyManager").Add<EnemyManager>(m => (m.mPlayer, m.mEnemy) = (mPlayer, mPrefab));
        Host.Make("GameClearManager").Add<GameClearManager>(m => (m.mGameClearText, m.mEnemyHealth) = (mClearText, mBoss));
        Host.Make("EnemyCalcTotalScore").AddComponent<EnemyCalcTotalScore>();
        // Load is called last, so every reference above is set before it runs Awake, then Start,
        // over the objects built.
        PlayerLoop.Load("Stage");
    }

    // A text on the screen; one with its text set is hidden until the game shows it.
    static GameObject Text(string name, string text)
    {
        GameObject go = Host.Make(name);
        go.AddComponent<TextMeshProUGUI>().text = text;
        // Only a text with no content starts active. Score and BestScore show at once, and the two
        // banners start hidden.
        go.SetActive(text == null);
        return go;
    }

    static GameObject Body(string name, float x, string tag, AnimatorController controller)
    {
        GameObject go = Host.Make(name, x, 0, null, tag);
        // Bodies right of the origin face -x; the rest face +x.
        go.transform.rotation = Quaternion.LookRotation(x > 0 ? -Vector3.right : Vector3.right);
        go.AddComponent<Rigidbody>();
        // The capsule's centre is raised one unit above the body's origin, which stands on the
        // ground at y = 0.
        go.AddComponent<CapsuleCollider>().center = Vector3.up;
        go.AddComponent<Animator>().runtimeAnimatorController = controller;
        return go;
    }

    // A hit collider in front of the body at the height of the hands, off until its clip swings it.
    static GameObject HitArea(GameObject owner, string state)
    {
        GameObject area = Host.Make(state, 0, 1, owner.transform);
        // The parent is already set, so this moves the area 0.9 units ahead along the body's
        // facing, at hand height y = 1.
        area.transform.localPosition = new Vector3(0, 1, 0.9f);
        // The area is a 0.4-unit trigger cube, disabled so that nothing is hit before Swing first
        // runs.
        area.Box(0.4f, 0.4f, true, 0.4f).enabled = false;
        area.AddComponent<Swing>().mState = state;
        return area;
    }

    GameObject Enemy(string name, float x, EnemyMovement.AttackType type, int hp, int score)
    {
        GameObject e = Body(name, x, "Enemy", mEnemyController);
        // Each enemy gets its own hp bar 2.5 units above it, which EnemyHealth receives with the
        // hp and score.
        Slider bar = Host.Make("HpBar", 0, 2.5f, e.transform).AddComponent<Slider>();
        e.Add<EnemyHealth>(h => (h.mHpSlider, h.mInitHp, h.mScore) = (bar, hp, score));
        e.Add<EnemyMovement>(m => (m.mEyeDistance, m.mAttackDistance, m.mSpeed, m.mAttackType) = (4, 1.5f, 2, type));
        foreach (string attack in new[] { "Attack1", "Attack2", "Attack3" })
        {
            // Each enemy has three hit areas, one per attack state, with a 0.3 to 0.8 window where
            // the player's is 0.2 to 0.8.
            HitArea(e, attack).Add<EnemyAttackArea>(a => (a.mPower, a.mAttackAnimName, a.mAttackStartTime, a.mAttackEndTime, a.mHitParticle) = (10, attack, 0.3f, 0.8f, mEnemyHit));
        }
        return e;
    }

    // The player's controller, or an enemy's: Idle and Run, the attacks, Damage and Dead; the
    // player's PunchL goes on to PunchR when fire was pressed again, and the player jumps.
    static AnimatorController Controller(StateMachineBehaviour idle, bool player)
    {
        // Idle is added first, so it is where each Animator starts.
        AnimatorController c = new AnimatorController();
        // Transitions are checked in the order added. The Idle/Run switch therefore goes before a
        // punch, jump or fall in the same frame, and among those the punch (or Attack1) comes
        // first.
        foreach (AnimatorState s in new[] { c.AddState("Idle", 1f, idle).To("Run", "IsRunning"), c.AddState("Run", 0.8f).To("Idle", "!IsRunning") })
        {
            if (player)
            {
                s.To("PunchL", "Attack>0").To("Jump", "JumpTrigger").To("Fall", "IsFalling");
            }
            else
            {
                s.To("Attack1", "Attack1>0").To("Attack2", "Attack2>0").To("Attack3", "Attack3>0");
            }
        }
        if (player)
        {
            // Both exits from PunchL wait for its 0.4 s clip to end. PunchR is listed first, so
            // Attack above 1 at that moment beats the plain return to Idle.
            c.AddState("PunchL", 0.4f, new AttackPunchLBehaviour()).To("PunchR", "Attack>1", true).To("Idle", null, true);
            c.AddState("PunchR", 0.4f, new AttackPunchRBehaviour()).To("Idle", null, true);
            // Jump has no end-of-clip exit: it stays until IsFalling or LandTrigger holds.
            c.AddState("Jump", 0.5f, new JumpBehaviour()).To("Fall", "IsFalling").To("Land", "LandTrigger");
            c.AddState("Fall", 1f, new FallBehaviour()).To("Land", "LandTrigger");
            c.AddState("Land", 0.2f).To("Idle", null, true);
        }
        // For enemies only, each attack state plays its 1 s clip and returns to Idle.
        for (int i = 1; i <= 3 && !player; i++)
        {
            c.AddState("Attack" + i, 1f).To("Idle", null, true);
        }
        c.AddState("Damage", 0.5f).To("Idle", null, true);
        // Dead has no transitions of its own, and any-state transitions skip the current state, so
        // a body in Dead stays there.
        c.AddState("Dead", 1f);
        // Any-state transitions are checked before the current state's own, so Dead, then Damage,
        // interrupt any other state. The !IsDead condition keeps a dying hit from landing in
        // Damage.
        c.anyState.To("Dead", "IsDead").To("Damage", "Damage>0&!IsDead");
        return c;
    }

    public string Status()
    {
        Transform p = mPlayer.transform;
        // Only active objects in play are found by tag, so the prefab and destroyed enemies drop
        // out of the count.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        string hits = string.Concat(new[] { mPlayerHit, mEnemyHit }.Where(h => h.isPlaying).Select(h => $" | {h.gameObject.name} {h.transform.position}"));
        // Both systems are stopped after they are read, so each status line shows only the
        // particles played since the previous one.
        mPlayerHit.Stop();
        mEnemyHit.Stop();
        // Facing is the sign of the world forward's x: right for +x, and also for a forward
        // straight along z.
        return $"t={Time.time:F2} player {p.position} {((p.rotation * Vector3.forward).x >= 0 ? "right" : "left")}"
            + $" {mPlayer.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).name} hp {mPlayer.GetComponent<PlayerHealth>().mCurrentHp}"
            + $" | {Host.Text(mScore)} | {Host.Text(mBest)} | enemies {enemies.Length} [{string.Join(" ", enemies.Select(e => e.GetComponent<EnemyHealth>().mCurrentHp))}]"
            + $" boss {mBoss.mCurrentHp} | overlay {mOverlay.color.a:F2} | camera {mCamera.transform.position}"
            + (mGameOverText.activeSelf ? " | GAME OVER" : "") + (mClearText.activeSelf ? " | STAGE CLEAR" : "") + hits;
    }
}

public class Title
{
    public Animator mAnim;

    public Title()
    {
        PlayerLoop.Reset();
        AnimatorController c = new AnimatorController();
        // Idle leaves on the Attack parameter, and Attack returns to Idle when its 1.2 s clip
        // ends.
        c.AddState("Idle", 2f).To("Attack", "Attack");
        c.AddState("Attack", 1.2f).To("Idle", null, true);
        GameObject player = Host.Make("Player");
        mAnim = player.Add<Animator>(a => a.runtimeAnimatorController = c);
        player.AddComponent<PlayerStartScene>();
        PlayerLoop.Load("Title");
    }

    public string Status() => $"t={Time.time:F2} {mAnim.GetCurrentAnimatorStateInfo(0).name}";
}

public class TweenScene
{
    public Transform mCubeA, mCubeB, mTarget;

    public TweenScene()
    {
        PlayerLoop.Reset();
        (mCubeA, mCubeB, mTarget) = (Host.Make("CubeA", -3).transform, Host.Make("CubeB", 3).transform, Host.Make("Target").transform);
        // Both tween scripts get their transforms before Load runs their Awake and Start.
        Host.Make("Basics").Add<Basics>(b => (b.cubeA, b.cubeB) = (mCubeA, mCubeB));
        Host.Make("Sequences").AddComponent<Sequences>().target = mTarget;
        PlayerLoop.Load("Tween");
    }

    public string Status() =>
        $"t={Time.time:F2}" + string.Concat(new[] { mCubeA, mCubeB, mTarget }.Select(t => $" | {t.gameObject.name} {t.position} {t.eulerAngles} {t.localScale}"));
}
