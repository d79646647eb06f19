/*
 * Hurts the player when this trigger starts touching them, but only while the Animator on the
 * hierarchy root is in the named attack state inside a normalized-time window. On a hit it also
 * moves the hit particle to the contact point and plays it.
 */
using UnityEngine;

public class EnemyAttackArea : MonoBehaviour
{
    public int mPower;
    public string mAttackAnimName;
    public float mAttackStartTime;
    public float mAttackEndTime;

    public ParticleSystem mHitParticle;

    private Animator mAnim;

    // Use this for initialization
    void Start ()
    {
        // The Animator is taken from the hierarchy root, not from this object.
        mAnim = transform.root.GetComponent<Animator>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            AnimatorStateInfo stateInfo = mAnim.GetCurrentAnimatorStateInfo(0);
            // normalizedTime runs from 0 to 1 over one pass of the state, and both bounds are
            // exclusive: with 0.3 and 0.6, an entry at 0.45 hurts but an entry at 0.6 does not. A
            // player already inside the trigger when the window opens is not hit, because only
            // entry is checked.
            if(stateInfo.IsName(mAttackAnimName) &&
                stateInfo.normalizedTime > mAttackStartTime &&
                stateInfo.normalizedTime < mAttackEndTime)
            {
                PlayerHealth ph = other.gameObject.GetComponent<PlayerHealth>();
                // A Player-tagged collider without PlayerHealth takes no damage but still gets the
                // particle.
                if(ph)
                {
                    ph.TakeDamage(mPower, transform.position);
                }

                if(mHitParticle)
                {
                    mHitParticle.transform.position = other.ClosestPointOnBounds(transform.position);
                    mHitParticle.Play();
                }
            }
        }
    }
}
