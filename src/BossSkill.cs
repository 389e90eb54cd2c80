/*
 * Runs a timed boss skill through PreHit, Active and PostHit phases in FixedUpdate, moving on when
 * the shared timer passes each phase's duration. ActivateSkill must come first: it stores the
 * owner, resets the timer and enters PreHit. Hooks fire once per phase change, and ApplyEffect
 * repeats every fixed step while Active.
 */
using UnityEngine;

/// <summary>
/// La classe mère des différent skills des boss. 
/// </summary>
public class BossSkill : MonoBehaviour
{
    public float m_durationActive;
    public float m_durationPreHit;
    public float m_durationPostHit;

    /// <summary>
    /// Shared by all phases and reset to zero at each transition, so each duration counts from the
    /// start of its own phase.
    /// </summary>
    public float m_timer;

    public BossSkillState m_state = BossSkillState.Idle;

    public CharacterBehaviour m_owner;

    public virtual void FixedUpdate()
    {
        switch (m_state)
        {
            case BossSkillState.Active:
                m_timer += Time.deltaTime;
                if (m_timer >= m_durationActive)
                {
                    m_timer = 0;
                    OnPostHit();
                    m_state = BossSkillState.PostHit;
                }
                else
                {
                    // Not called on the step that ends the phase: with 0.1 s active and 0.02 s
                    // steps it runs about four times.
                    ApplyEffect();
                }
                break;
            case BossSkillState.PreHit:
                m_timer += Time.deltaTime;
                if (m_timer >= m_durationPreHit)
                {
                    m_timer = 0;
                    OnActive();
                    m_state = BossSkillState.Active;
                }
                break;
            case BossSkillState.PostHit:
                m_timer += Time.deltaTime;
                if (m_timer >= m_durationPostHit)
                {
                    m_timer = 0;
                    OnOver();
                    m_state = BossSkillState.Over;
                }
                break;
        }

    }

    public virtual void ActivateSkill(CharacterBehaviour _skillOwner)
    {
        m_timer = 0;
        m_owner = _skillOwner;
        OnPreHit();

        m_state = BossSkillState.PreHit;
    }

    public virtual void ApplyEffect()
    {
    }

    public virtual void OnActive()
    {

    }

    public virtual void OnOver()
    {
        m_owner.m_state = CharacterState.GodLike;
    }

    public virtual void OnPreHit()
    {
        m_owner.m_state = CharacterState.UsingSkill;
    }

    public virtual void OnPostHit()
    {

    }
}
