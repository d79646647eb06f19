/*
 * Moves a Rigidbody player along x. Update gathers input into a shared PlayerStatus. FixedUpdate
 * runs a fixed chain on it (gravity, air control, ground check, run, turn, jump, fall, land,
 * attack, Animator sync) and then clears the one-shot inputs. PlayerHealth writes isMovable
 * through the public mStatus, and Death and GameClear lock movement. The Animator's Attack
 * counter, reset by IdleBehaviour, decides whether the player is still attacking.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Plain data shared by input gathering in Update and the physics steps in FixedUpdate; the input
/// fields hold this frame's presses and the other fields describe the current movement state.
/// </summary>
public class PlayerStatus
{
    public bool canJump;
    public bool isJumping;
    public bool isGrounded;
    public bool isFalling;
    /// <summary>
    /// Starts true; PlayerHealth overwrites it every frame from the Damage counter and isCleared.
    /// </summary>
    public bool isMovable = true;
    public bool isAttacking;
    public bool isDead;
    public bool isCleared;

    public float inputHorizontal;
    public bool inputJump;
    public bool inputAttack;
}

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Start creates this object, and PlayerHealth reads and writes it only from its Update, which
    /// runs after Start.
    /// </summary>
    public PlayerStatus mStatus;

    /// <summary>
    /// Ground speed in units per second, multiplied by the raw horizontal input; in the air
    /// mInAirSpeed is used instead.
    /// </summary>
    public float mSpeed = 0.1f;
    public float mJumpSpeed = 7f;
    public float mGravity = -9.8f;
    public float mInAirSpeed = 1.5f;
    
    Vector3 mMoveDirection;
    Animator mAnim;
    Rigidbody mRb;
    CapsuleCollider mBodyCollider;
    /// <summary>
    /// Layer mask for the Ground layer; the ground check only hits colliders on that layer.
    /// </summary>
    int mGroundMask;
    float mDistanceToGround;

    // Use this for initialization
    void Start()
    {
        mAnim = GetComponent<Animator>();
        mRb = GetComponent<Rigidbody>();
        mBodyCollider = GetComponent<CapsuleCollider>();

        mStatus = new PlayerStatus();
        mGroundMask = LayerMask.GetMask("Ground");
    }

    // Update is called once per frame
    void Update()
    {
        inputs();

        // for testing
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void inputs()
    {
        mStatus.inputHorizontal = CrossPlatformInputManager.GetAxisRaw("Horizontal");
        // GetButtonDown is true for a single frame, so a press is kept until a physics step
        // uses it; none is lost or used twice.
        mStatus.inputJump |= CrossPlatformInputManager.GetButtonDown("Jump");
        mStatus.inputAttack |= CrossPlatformInputManager.GetButtonDown("Fire1");
    }

    void FixedUpdate()
    {
        mRb.AddForce(0, mGravity, 0, ForceMode.Acceleration);

        // AirControl runs before CheckForGrounded and Move, so it uses the grounded flag and
        // direction from the previous step.
        AirControl();
        CheckForGrounded();
        Move();
        Turning();
        Jumping();
        Falling();
        Landing();
        Attacking();
        Animating();
        // Inputs are cleared even when a step ignores them, so a jump pressed in the air is
        // dropped, not saved for the landing.
        mStatus.inputJump = mStatus.inputAttack = false;
    }

    void Move()
    {
        // Attacking, or a lock from damage, death or a clear, freezes steering and leaves the
        // current velocity as it is.
        if(mStatus.isAttacking || !mStatus.isMovable)
        {
            return;
        }

        mMoveDirection.Set(mStatus.inputHorizontal, 0, 0);
        // With no input on the ground, the velocity is not changed here at all.
        if (mStatus.isGrounded && mMoveDirection.x != 0f)
        {
            mRb.velocity = new Vector3(mMoveDirection.x * mSpeed, mRb.velocity.y, 0f);
        }
    }

    void Turning() // RotateTowardsMovementDirection
    {
        if (mStatus.isAttacking || !mStatus.isMovable)
        {
            return;
        }

        if (mMoveDirection.x != 0f)
        {
            // LookRotation of a pure x direction turns the player to face along +x or -x.
            Quaternion newRotation = Quaternion.LookRotation(mMoveDirection);
            mRb.MoveRotation(newRotation);
        }
    }

    void Jumping()
    {
        if(mStatus.isAttacking || !mStatus.isMovable)
        {
            return;
        }

        // CheckForGrounded sets canJump equal to isGrounded in the same step, so a jump needs
        // ground contact plus a buffered press.
        if (mStatus.isGrounded && mStatus.inputJump && mStatus.canJump)
        {
            mRb.velocity = new Vector3(mRb.velocity.x, mJumpSpeed, 0);
            mStatus.isJumping = true;
            mStatus.canJump = false;

            mAnim.SetTrigger("JumpTrigger");
        }
    }

    void CheckForGrounded()
    {
        // Ground counts when the sphere, cast from 0.5 units above the position, travels less than
        // 0.45 before it hits. A hit at 0.3 is grounded and a hit at 0.6 is not.
        float groundDistance = 0.45f;

        mStatus.isGrounded = false;
        mStatus.canJump = false;

        RaycastHit hit;
        // The sphere's radius is 90 percent of the capsule's, and the cast reaches at most 5 units
        // down against the Ground layer only.
        if (Physics.SphereCast(transform.position + Vector3.up * 0.5f, mBodyCollider.radius * 0.9f, -Vector3.up, out hit, 5f, mGroundMask))
        {
            Debug.DrawLine(transform.position + Vector3.up * 0.5f, hit.point, Color.red);
            mDistanceToGround = hit.distance;

            if (mDistanceToGround < groundDistance)
            {
                mStatus.isGrounded = true;
                mStatus.canJump = true;
            }
        }
    }

    void AirControl()
    {
        if(!mStatus.isGrounded)
        {
            // In the air, x velocity is replaced each step by the stored direction times
            // mInAirSpeed, so letting go of the key stops sideways drift on the next step.
            mRb.velocity = new Vector3(mMoveDirection.x * mInAirSpeed, mRb.velocity.y, 0);
        }
    }

    void Falling()
    {
        if(!mStatus.isGrounded)
        {
            // Falling starts only once the body moves down faster than 1 unit per second, and it
            // clears the jumping flag.
            if (mRb.velocity.y < -1f)
            {
                mStatus.isFalling = true;
                mStatus.isJumping = false;
            }
        }
    }

    void Landing()
    {
        // Only a landing after a counted fall fires LandTrigger; IsFalling is also cleared here,
        // before Animating runs.
        if (mStatus.isGrounded && mStatus.isFalling)
        {
            mStatus.isFalling = false;
            mAnim.SetBool("IsFalling", false);
            mAnim.SetTrigger("LandTrigger");
        }
    }

    void Attacking()
    {
        int attackStateIndex = mAnim.GetInteger("Attack");
        if (mStatus.inputAttack)
        {
            // The prefix increment updates the local value too, so from 0 one press sets the
            // counter to 1 and isAttacking true in the same step; a second press during the attack
            // makes it 2.
            mAnim.SetInteger("Attack", ++attackStateIndex);
        }
        mStatus.isAttacking = (attackStateIndex > 0);
    }

    public void Death()
    {
        mStatus.isDead = true;
        mStatus.isMovable = false;   
    }

    public void GameClear()
    {
        mStatus.isCleared = true;
        // isCleared stops PlayerHealth from switching isMovable back on in later frames.
        mStatus.isMovable = false;
    }


    void FootL()
    {
    }

    void FootR()
    {
    }

    void Jump()
    {
    }

    void Land()
    {
    }

    void HitStart()
    {

    }

    void HitEnd()
    {

    }

    void Animating()
    {
        // IsRunning needs ground contact, so horizontal input in the air does not show running.
        mAnim.SetBool("IsRunning", (mMoveDirection.x != 0) && mStatus.isGrounded);
        mAnim.SetBool("IsJumping", mStatus.isJumping);
        mAnim.SetBool("IsFalling", mStatus.isFalling);
        mAnim.SetBool("IsGrounded", mStatus.isGrounded);
    }
}
