/*
 * Drives an enemy in each physics step. It reads the Animator's Attack and Damage counters to
 * learn whether it is busy, applies its own gravity and walks along x toward the player while the
 * player is near the enemy's starting point. When the player is close and the cooldown has passed,
 * it starts an attack chosen by mAttackType. Attacks start by raising an Attack counter, and
 * EnemyIdleBehaviour sets the counters back to zero.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    /// <summary>
    /// This is the radius around the starting position mOrgPos inside which the player is chased.
    /// </summary>
    public float mEyeDistance;
    public float mAttackDistance;
    /// <summary>
    /// Sets the attack pool: Attack1 only, a random pick from Attack1 and Attack2, or a random pick
    /// from all three.
    /// </summary>
    public enum AttackType
    {
        ATTACK_1,
        ATTACK_1_2,
        ATTACK_1_2_3
    }
    public AttackType mAttackType;
    public float mTimeBetweenAttacks = 1.5f;

    public float mGravity = -9.8f;
    public float mSpeed;

    private GameObject mPlayer;
    private Rigidbody mRb;
    private Animator mAnim;
    /// <summary>
    /// Counts seconds since the last attack started. It grows in every step the enemy is not hurt,
    /// even out of range, so the first attack in range can start at once.
    /// </summary>
    private float mAttackTimer;
    private bool mIsAttacking;

    private Vector3 mOrgPos;

    private bool mIsDamaged = true;

    private void Awake()
    {
        // An object tagged Player must exist at Awake, because this reference is kept for the
        // enemy's whole life.
        mPlayer = GameObject.FindGameObjectWithTag("Player");

        mRb = GetComponent<Rigidbody>();
        mAnim = GetComponent<Animator>();

        // The spawn position anchors the sight range, so chasing depends on where the player is
        // relative to this point and not to the enemy.
        mOrgPos = transform.position;
    }

    void FixedUpdate()
    {
        // The busy flags are read from the Animator each step, so they follow the resets that
        // state behaviours make.
        mIsAttacking = mAnim.GetInteger("Attack1") > 0 ||
                       mAnim.GetInteger("Attack2") > 0 ||
                       mAnim.GetInteger("Attack3") > 0;
        mIsDamaged = mAnim.GetInteger("Damage") > 0;

        // ForceMode.Acceleration ignores mass, so every enemy falls with the same extra pull.
        mRb.AddForce(0, mGravity, 0, ForceMode.Acceleration);

        Run();
        Attack();
    }

    void Run()
    {
        if(mIsAttacking || mIsDamaged)
        {
            return;
        }

        // With the target left at the current position the gap is zero, so the enemy stops running
        // while the player is out of sight.
        Vector3 target = transform.position;
        if (Vector3.Distance(mPlayer.transform.position, mOrgPos) <= mEyeDistance)
        {
            target = mPlayer.transform.position;
        }

        // Within 0.5 units it stops. Vector3.Distance is a full 3D distance, so height also
        // counts.
        if (Vector3.Distance(target, transform.position) >= 0.5f)
        {
            // Only the sign of the x gap survives normalizing, so the speed is always mSpeed and z
            // velocity is kept at zero.
            Vector3 run = new Vector3(target.x - transform.position.x, 0f, 0f).normalized;
            transform.LookAt(transform.position + run);
            mRb.velocity = new Vector3(run.x * mSpeed, mRb.velocity.y, 0f);
            mAnim.SetBool("IsRunning", true);
        }
        else
        {
            mAnim.SetBool("IsRunning", false);
        }
    }

    void Attack()
    {
        // Being hurt blocks new attacks and also pauses the attack timer.
        if(mIsDamaged)
        {
            return;
        }

        switch(mAttackType)
        {
            case AttackType.ATTACK_1:
                _Attack1();
                break;

            case AttackType.ATTACK_1_2:
                _Attack12();
                break;

            case AttackType.ATTACK_1_2_3:
                _Attack123();
                break;
        }
         
    }

    void _Attack1()
    {
        mAttackTimer += Time.deltaTime;

        int attackState = mAnim.GetInteger("Attack1");
        float dist = (transform.position - mPlayer.transform.position).magnitude;
        // An attack starts only when the cooldown has run out, no Attack1 is running and the
        // player is nearer than mAttackDistance in 3D.
        if (mAttackTimer >= mTimeBetweenAttacks && attackState == 0 && dist < mAttackDistance )
        {
            Vector3 run = new Vector3(mPlayer.transform.position.x - transform.position.x, 0f, 0f).normalized;
            transform.LookAt(transform.position + run);

            // The counter goes from 0 to 1 here, which starts the attack in the Animator.
            mAnim.SetInteger("Attack1", ++attackState);
            mAttackTimer = 0f;
        }
    }

    void _Attack12()
    {
        int[] attackState = new int[2];

        mAttackTimer += Time.deltaTime;
        attackState[0] = mAnim.GetInteger("Attack1");
        attackState[1] = mAnim.GetInteger("Attack2");
        float dist = (transform.position - mPlayer.transform.position).magnitude;
        if (mAttackTimer >= mTimeBetweenAttacks && attackState[0] == 0 && attackState[1] == 0 && dist < mAttackDistance)
        {
            Vector3 run = new Vector3(mPlayer.transform.position.x - transform.position.x, 0f, 0f).normalized;
            transform.LookAt(transform.position + run);

            // Random.Range with int bounds leaves out the upper bound, so i is 0 or 1 with even
            // odds.
            int i = Random.Range(0, 2);
            // Both counters were 0, so the chosen one, Attack1 or Attack2, becomes 1.
            mAnim.SetInteger(string.Format("Attack{0}", (i+1)), ++attackState[i]);
            mAttackTimer = 0f;
        }
    }

    void _Attack123()
    {
        int[] attackState = new int[3];

        mAttackTimer += Time.deltaTime;
        attackState[0] = mAnim.GetInteger("Attack1");
        attackState[1] = mAnim.GetInteger("Attack2");
        attackState[2] = mAnim.GetInteger("Attack3");
        float dist = (transform.position - mPlayer.transform.position).magnitude;
        // A new attack starts only when none of Attack1, Attack2 and Attack3 is active.
        if (mAttackTimer >= mTimeBetweenAttacks && attackState[0] == 0 && attackState[1] == 0 && attackState[2] == 0 && dist < mAttackDistance)
        {
            Vector3 run = new Vector3(mPlayer.transform.position.x - transform.position.x, 0f, 0f).normalized;
            transform.LookAt(transform.position + run);

            // i is 0, 1 or 2, which picks Attack1, Attack2 or Attack3.
            int i = Random.Range(0, 3);
            mAnim.SetInteger(string.Format("Attack{0}", (i+1)), ++attackState[i]);
            mAttackTimer = 0f;
        }
    }

    void FootL()
    {
    }

    void FootR()
    {
    }

    void Hit()
    {
    }

    void HitStart()
    {

    }

    void HitEnd()
    {

    }
}
