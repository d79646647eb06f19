/*
 * Holds the player's hit points and slider. Each frame it sets PlayerMovement's isMovable from the
 * Animator's Damage counter and the cleared flag. TakeDamage lowers the points, updates the
 * slider, calls mDamageImage.Show and raises Damage. The first drop to zero or below marks the
 * player dead, tells PlayerMovement and starts GameOverManager, and after that every hit is
 * ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {

    public Slider mHpSlider;
    public GameOverManager mGameOverManager;
    public DamageImage mDamageImage;

    public int mInitHp = 100;

    private Animator mAnim;
    private PlayerMovement mPlayerMovement;
    private bool isDead;

    public int mCurrentHp
    {
        get; set;
    }

    // Use this for initialization
    void Awake()
    {
        // The chained assignment starts the current points, the slider maximum and the slider
        // value all at mInitHp.
        mHpSlider.value = mHpSlider.maxValue = mCurrentHp = mInitHp;
        mAnim = GetComponent<Animator>();

        mPlayerMovement = GetComponent<PlayerMovement>();
    }

	// Update is called once per frame
	void Update ()
    {
        // Any Damage above zero locks movement until IdleBehaviour resets it; a clear locks it for good.
        mPlayerMovement.mStatus.isMovable = (mAnim.GetInteger("Damage") == 0) && !mPlayerMovement.mStatus.isCleared;
    }

    public void TakeDamage(int amount, Vector3 hitPoint)
    {
        // The isDead flag, not the point value, blocks repeat hits, so damage after death changes
        // nothing, including the Damage counter.
        if (isDead)
        {
            return;
        }

        mCurrentHp -= amount;    
        mHpSlider.value = mCurrentHp;

        if(mCurrentHp <= 0)
        {
            // Zeroing Damage here means the killing hit always leaves it at exactly 1 after the
            // increment below, whatever it was before.
            mAnim.SetInteger("Damage", 0);
            Death();
        }

        mDamageImage.Show();

        int damageStateIndex = mAnim.GetInteger("Damage");
        mAnim.SetInteger("Damage", ++damageStateIndex);
    }

    void Death()
    {
        isDead = true;
        mAnim.SetBool("IsDead", true);
        // PlayerMovement.Death sets isMovable false, and PlayerHealth's Update keeps it false
        // because Damage stays above zero.
        GetComponent<PlayerMovement>().Death();
        mGameOverManager.Exec();
    }
}
