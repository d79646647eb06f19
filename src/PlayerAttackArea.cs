/*
 * Hurts an enemy when this trigger starts touching it, but only if the root Animator is in the
 * state named mAttackAnimName and its normalized time is strictly between mAttackStartTime and
 * mAttackEndTime. On a hit it moves the hit particle to the enemy's nearest bounds point and plays
 * it.
 */
using UnityEngine;

public class PlayerAttackArea : MonoBehaviour
{
    public int mPower;
    public string mAttackAnimName;
    public float mAttackStartTime;
    public float mAttackEndTime;

    public ParticleSystem mHitParticle;

    private Animator mAnim;

    // Use this for initialization
    void Start()
    {
        // The Animator is found on the hierarchy root, so this trigger can be on a child object.
        mAnim = transform.root.GetComponent<Animator>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy"))
        {
            AnimatorStateInfo stateInfo = mAnim.GetCurrentAnimatorStateInfo(0);
            // For example, with a window from 0.2 to 0.5, an entry at 0.35 counts but entries at
            // 0.2 or 0.5 do not. An enemy that is already inside the trigger when the window opens
            // is never hit.
            if (stateInfo.IsName(mAttackAnimName) &&
                stateInfo.normalizedTime > mAttackStartTime &&
                stateInfo.normalizedTime < mAttackEndTime)
            {
                EnemyHealth eh = other.gameObject.GetComponent<EnemyHealth>();
                // An Enemy-tagged collider without EnemyHealth takes no damage but still shows the
                // particle.
                if (eh)
                {
                    eh.TakeDamage(mPower, transform.position);
                }

                if (mHitParticle)
                {
                    // ClosestPointOnBounds uses the enemy's bounding box, so the effect appears on
                    // the box surface nearest this area.
                    mHitParticle.transform.position = other.ClosestPointOnBounds(transform.position);
                    mHitParticle.Play();
                }
            }
        }
    }
}
