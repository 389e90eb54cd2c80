using UnityEngine;

/// <summary>
/// Skill d'exemple : le Dash. 
/// </summary>
public class BossSkillDash : BossSkill
{
    public float m_dashSpeed;
    public float m_dashDuration;

    public Vector3 m_direction;
    public Rigidbody m_ownerRigidBody;


    public override void ApplyEffect()
    {
        base.ApplyEffect();
        // Force is added every physics step during the active phase, so the dash strength scales
        // with m_durationActive.
        m_ownerRigidBody.AddForce(m_direction * m_dashSpeed);
    }

    public override void OnActive()
    {
        base.OnActive();
        m_owner.m_godTrailRenderer.enabled = true;
        m_owner.m_godCollider.enabled = true;
    }

    public override void OnOver()
    {
        base.OnOver();
        
    }

    public override void OnPreHit()
    {
        base.OnPreHit();
        // Direction is captured once at pre-hit, so turning during the dash does not steer it.
        m_direction = m_owner.m_rootParent.transform.forward.normalized;
        m_ownerRigidBody = m_owner.GetComponentInChildren<Rigidbody>();
    }

    public override void OnPostHit()
    {
        base.OnPostHit();
        // The trail and the god collider enabled in OnActive are both turned off after the hit.
        m_owner.m_godTrailRenderer.enabled = false;
        m_owner.m_godCollider.enabled = false;
    }

}
