using UnityEngine;
using InControl;

/// <summary>
/// A player: moves and aims with its controller's left stick, shoots monks for faith while Alive,
/// and once turned into the deity (GodLike) starts the boss skills instead of shooting.
/// </summary>
public class CharacterBehaviour : MonoBehaviour
{
    public int PlayerIndex;
    public CharacterState m_state = CharacterState.Idle;
    public bool m_hasJoinedGame;
    public bool m_hasReachedStep1;
    public bool m_hasReachedStep2;

    [Header("Stats")]
    public int m_lifeBase = 10;
    public int m_damageBase = 1;
    public float m_speedBase = 5;
    public int m_lifeCurrent;
    public int m_damageCurrent;
    public float m_speedCurrent;
    public int m_faith;

    [Header("Cached Variables")]
    public GameObject m_rootParent;
    public Weapon m_weapon;
    public TrailRenderer m_godTrailRenderer;
    public Collider m_godCollider;
    public Transform bulletVisual;
    public GameObject bulletImpact;
    public GameObject apparitionEffect;
    public Pillar pillarAssociated;

    private Rigidbody m_rigidbody;
    private Vector3 m_normalScale;
    private GameObject m_divinityWeapon;

    void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
        m_normalScale = transform.localScale;
        ResetCharacterStats();
    }

    void Start()
    {
        MainGameFlow.Instance.AddCharacterOnGame(this);
    }

    void Update()
    {
        if (m_state != CharacterState.Alive && m_state != CharacterState.GodLike)
            return;

        InputDevice device = InputManager.Devices[PlayerIndex];
        Vector2 stick = device.LeftStick.Value;
        m_rigidbody.velocity = new Vector3(stick.x * m_speedCurrent, m_rigidbody.velocity.y, stick.y * m_speedCurrent);
        if (stick.magnitude > 0)
            m_rootParent.transform.rotation = Quaternion.LookRotation(new Vector3(stick.x, 0, stick.y));

        if (m_state == CharacterState.Alive)
        {
            if (device.Action1.IsPressed)
                m_weapon.Fire(this);
        }
        else if (device.Action1.WasPressed)
        {
            BossSkill skill = MainGameFlow.Instance.m_bossSkills.Find(s => s.m_state == BossSkillState.Idle || s.m_state == BossSkillState.Over);
            if (skill != null)
                skill.ActivateSkill(this);
        }
    }

    /// <summary>
    /// A player in the match is out when the god collider of the deity touches it.
    /// </summary>
    void OnTriggerEnter(Collider _other)
    {
        if (m_state != CharacterState.Alive || _other.attachedRigidbody == null)
            return;

        CharacterBehaviour god = _other.attachedRigidbody.GetComponent<CharacterBehaviour>();
        if (god != null && _other == god.m_godCollider && (god.m_state == CharacterState.GodLike || god.m_state == CharacterState.UsingSkill))
        {
            MainGameFlow.Instance.RemovePlayer(this);
            gameObject.SetActive(false);
        }
    }

    public void JoinParty()
    {
        MainGameFlow.Instance.AddPlayingCharacterOnGame(this, true);
        pillarAssociated.OnPlayerJoined();
    }

    public void LeaveParty()
    {
        MainGameFlow.Instance.AddPlayingCharacterOnGame(this, false);
        pillarAssociated.OnPlayerLeft();
    }

    public void GameStarted()
    {
        m_state = CharacterState.Alive;
    }

    /// <summary>
    /// The leader is out of control while MainGameFlow carries it to the divinity.
    /// </summary>
    public void Unleash()
    {
        m_state = CharacterState.Idle;
    }

    /// <summary>
    /// The others wait until MainGameFlow.AwakeDivinity sets them Alive again.
    /// </summary>
    public void BeatTheDivinity()
    {
        m_state = CharacterState.Idle;
    }

    /// <summary>
    /// Called by a monk that this character killed, with the faith that monk gives.
    /// </summary>
    public void GainFaith(int _faith)
    {
        m_faith += _faith;
        pillarAssociated.OnSoulGained();
        pillarAssociated.OnFaithUpdated((float)m_faith / MainGameFlow.Instance.faithAmountToTriggerEnding);
        MainGameFlow.Instance.OnCharacterGainFaith(this, m_faith);
    }

    public void OnCompleteStep1()
    {
        pillarAssociated.OnFaithStep1Completed();
    }

    public void OnCompleteStep2()
    {
        pillarAssociated.OnFaithStep2Completed();
    }

    public void TakeDamage(int _damage)
    {
        m_lifeCurrent -= _damage;
    }

    /// <summary>
    /// Plugs the deity's visuals and weapon under the turning part, hides the character's own
    /// weapon, undoes the approach's shrinking and takes the deity's stats.
    /// </summary>
    public void SwapToDivinity(GameObject[] _visuals, GameObject _weaponRoot)
    {
        foreach (GameObject visual in _visuals)
        {
            Plug(visual);
        }
        Plug(_weaponRoot);
        m_divinityWeapon = _weaponRoot;
        m_weapon.gameObject.SetActive(false);

        transform.localScale = m_normalScale;
        m_lifeCurrent = MainGameFlow.Instance.m_divinityLife;
        m_damageCurrent = MainGameFlow.Instance.m_divinityDamage;
        m_speedCurrent *= MainGameFlow.Instance.m_divinitySpeedMultiplier;
        m_state = CharacterState.GodLike;
    }

    void Plug(GameObject _object)
    {
        _object.transform.parent = m_rootParent.transform;
        _object.transform.localPosition = Vector3.zero;
        _object.transform.localRotation = Quaternion.identity;
        _object.SetActive(true);
    }

    public void ResetCharacterStats()
    {
        m_lifeCurrent = m_lifeBase;
        m_damageCurrent = m_damageBase;
        m_speedCurrent = m_speedBase;
        m_faith = 0;
        m_hasReachedStep1 = false;
        m_hasReachedStep2 = false;
    }

    public void ResetCharacterWeapon()
    {
        if (m_divinityWeapon != null)
        {
            m_divinityWeapon.transform.parent = null;
            m_divinityWeapon.SetActive(false);
            m_divinityWeapon = null;
        }
        m_weapon.gameObject.SetActive(true);
    }
}
