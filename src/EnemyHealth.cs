/*
 * Tracks an enemy's hit points and shows them on a slider that turns to face the main camera each
 * frame. TakeDamage lowers the points and raises the Animator's Damage counter. On the first drop
 * to zero or below it runs Death, which hides the slider, marks the Animator dead, freezes
 * physics, disables colliders, adds mScore through ScoreManager and destroys the object 1.5
 * seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealth : MonoBehaviour {

    public Slider mHpSlider;
    public int mScore;

    public int mInitHp = 100;

    private Animator mAnim;
    private GameObject mMainCamera;

    public int mCurrentHp
    {
        get; set;
    }

	// Use this for initialization
	void Awake ()
    {
        // The chained assignment sets the current points, the slider maximum and the slider value
        // to mInitHp, so the bar starts full.
        mHpSlider.value = mHpSlider.maxValue = mCurrentHp = mInitHp; 
        mAnim = GetComponent<Animator>();
        mMainCamera = GameObject.FindGameObjectWithTag("MainCamera");
    }

    void Update()
    {
        mHpSlider.transform.LookAt(mMainCamera.transform);
    }
	
    void Death()
    {
        mHpSlider.gameObject.SetActive(false);
        mAnim.SetBool("IsDead", true);
        // A kinematic body and disabled colliders stop physics pushes and new trigger contacts
        // during the 1.5 seconds before destruction.
        GetComponent<Rigidbody>().isKinematic = true;
        foreach(Collider col in GetComponents<Collider>())
        {
            col.enabled = false;
        }
        ScoreManager.IncScore(mScore);
        
        Destroy(gameObject, 1.5f);
    }

    public void TakeDamage(int amount, Vector3 hitPoint)
    {
        // Once dead, more hits are ignored, so Death and its score run only once.
        if (mCurrentHp <= 0)
        {
            return;
        }

        mCurrentHp -= amount;
        mHpSlider.value = mCurrentHp;
        if(mCurrentHp <= 0)
        {
            Death();
        }

        // The counter rises on every hit, the killing one included; EnemyMovement treats any value
        // above zero as being hurt.
        int damageStateIndex = mAnim.GetInteger("Damage");
        mAnim.SetInteger("Damage", ++damageStateIndex);
    }
}
