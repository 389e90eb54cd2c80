using UnityEngine;

/// <summary>
/// A monk of the waves: bullets push and hurt it, and the character that kills it gains its faith.
/// </summary>
public class PossessedMonk : MonoBehaviour
{
    public enum MonkState
    {
        Alive,
        Dead
    }

    public int m_life = 3;
    public int m_faithGiven = 10;
    public float m_pushDistance = 0.5f;

    private MonkState currentState = MonkState.Alive;
    private CharacterBehaviour m_lastAttacker;

    public MonkState CurrentState
    {
        get { return currentState; }
    }

    void Start()
    {
        MainGameFlow.Instance.RegisterMonk(this, true);
    }

    public void DealDamage(int _damage, CharacterBehaviour _attacker, Vector3 _direction)
    {
        m_life -= _damage;
        transform.position += _direction * m_pushDistance;
        m_lastAttacker = _attacker;

        if (m_life <= 0)
        {
            OnDie(true);
        }
    }

    /// <summary>
    /// Runs once; with _killed the last attacker gains the monk's faith.
    /// </summary>
    public void OnDie(bool _killed)
    {
        if (currentState == MonkState.Dead)
            return;

        currentState = MonkState.Dead;
        MainGameFlow.Instance.RegisterMonk(this, false);

        if (_killed)
        {
            m_lastAttacker.GainFaith(m_faithGiven);
        }

        Destroy(gameObject);
    }
}
