/*
 * Deals the bullet's damage to the struck target. A PossessedMonk takes it along with the shooter
 * and the bullet's direction, and then the effect object is removed. A CharacterBehaviour takes it
 * only while GodLike or UsingSkill.
 */
using UnityEngine;

/// <summary>
/// Basic class to create a damage based effect. Inherit it to create your own.
/// </summary>
public class BulletEffectDamage : BulletEffect {
    [Header("Damage effect settings")]
    public int damageAmount;

    public override void UpdateEffect()
    {
        base.UpdateEffect();

        PossessedMonk monk = m_target.GetComponent<PossessedMonk>();
        if (monk != null)
        {
            monk.DealDamage(damageAmount, chBh, bulletOwner.transform.forward);

            // Destroy is deferred to the end of the frame, so the character check below still runs
            // in this call.
            Destroy(gameObject);
        }

        var _cbRef = m_target.GetComponent<CharacterBehaviour>();
        if (_cbRef != null)
        {
            if (_cbRef.m_state == CharacterState.GodLike || _cbRef.m_state == CharacterState.UsingSkill)
            {
                Debug.Log("[" + transform.name + "] Applying Damage to: " + _cbRef.gameObject.name);
                _cbRef.TakeDamage(damageAmount);
            }
        }
    }


}
