using UnityEngine;

public enum BulletEffectState
{
    Idle,
    Alive,
    Dead
}



/// <summary>
/// The class to inherit from when you want to create an effect when the bullet is hitting a monk / enemy
/// and create a behaviour that will last for several seconds.
/// </summary>
public class BulletEffect : MonoBehaviour
{
    [Header("Effect Settings")]
    public float m_duration;
    public GameObject m_target;
    public CharacterBehaviour chBh;
    public Bullet bulletOwner;
    /// <summary>
    /// Cached Variables
    /// </summary>

    [Header("Cached Variables")]
    public BulletEffectState m_state = BulletEffectState.Idle;

    void Update()
    {
        switch (m_state)
        {
            case BulletEffectState.Alive:
                m_duration -= Time.deltaTime;
                if (m_duration <= 0.0f)
                {
                    SetState(BulletEffectState.Dead);
                }
                else
                {
                    UpdateEffect();
                }
                break;

            case BulletEffectState.Dead:
                // Destroys only this component, not the spawned GameObject.
                Destroy(this);
                break;
        }
    }

    public void OnAlive()
    {
        Debug.Log("Effect is alive!");
        // The effect is applied once immediately on becoming alive, in addition to per-frame
        // updates.
        UpdateEffect();
    }

    public void OnDead()
    {
        Debug.Log("Effect is dead!");
    }

    public void SetState(BulletEffectState _newState)
    {
        m_state = _newState;

        switch (_newState)
        {
            case BulletEffectState.Alive:
                OnAlive();
                break;

            case BulletEffectState.Dead:
                OnDead();
                break;
        }
    }


	public virtual void UpdateEffect()
    {
        Debug.Log("Updating Effect...");
    }
}
