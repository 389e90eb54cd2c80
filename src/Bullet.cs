/*
 * Moves a projectile forward each frame, sways its visual child along the weapon's trajectory
 * curve and, when homing, turns it toward a target picked up by trigger. chBh must be set before
 * Init, which scales the visual and collider by the owner's damage, and m_weapon must be set
 * before the first Update. Trigger contacts call OnHit, which spawns effect prefabs on the hit
 * object. When isDestroyingAfterHit is set, OnHit goes through SetState(Dead) to OnDead, which
 * destroys the bullet and spawns the owner's impact.
 */
using UnityEngine;
using System.Collections.Generic;


public enum BulletState
{
    Idle,
    Alive,
    Dead
}

public class Bullet : MonoBehaviour {

    [Header("Settings")]
    public float m_speed;
    public float m_timeBeforeDestroy;
    public List<GameObject> m_effectsPrefabs;

    public bool isHoming;
    public LayerMask m_layerDivinity;
    public LayerMask m_layerMobs;
    public LayerMask m_layerPlayers;
    public Weapon m_weapon;
    public GameObject m_bulletVisual;
    public float m_timeCurrent;
    public CharacterBehaviour chBh;
    public GameObject homingTarget;
    private Transform vfx;


    [Header("Cached Variables")]
    public BulletState m_state = BulletState.Idle;
    public bool m_destroyOnHit = true;
    public bool isDestroyingAfterHit = true;
    public float homingForce = 2f;

    public void Init()
    {
        this.DelayedAction(OnDead, m_timeBeforeDestroy);

        vfx = Instantiate(chBh.bulletVisual, transform.position, transform.rotation);
        vfx.transform.parent = m_bulletVisual.transform;
        vfx.transform.localPosition = Vector3.zero;
        vfx.transform.localEulerAngles = Vector3.zero;
        // Both grow linearly with damage: an m_damageCurrent of 2 doubles the visual's scale and
        // the sphere radius, and 0 collapses both to nothing.
        vfx.transform.localScale = chBh.bulletVisual.localScale * chBh.m_damageCurrent;
        gameObject.GetComponent<SphereCollider>().radius *= chBh.m_damageCurrent;
    }

	void Update () {
        switch (m_state)
        {
            case BulletState.Idle:
                transform.position += transform.forward * m_speed * Time.deltaTime;
                // Curve time advances at curveSpeedMultiplier times real time and wraps to zero at
                // the last key. With a last key at 1 and a multiplier of 2, the sway repeats every
                // half second.
                m_timeCurrent += Time.deltaTime * m_weapon.curveSpeedMultiplier;
                if (m_weapon.m_trajectoryOffset != null && m_weapon.m_trajectoryOffset.length > 0 && m_timeCurrent >= m_weapon.m_trajectoryOffset[m_weapon.m_trajectoryOffset.length - 1].time)
                {
                    m_timeCurrent = 0.0f;
                }

                if (m_weapon.m_trajectoryOffset != null)
                {
                    var _xValue = m_weapon.m_trajectoryOffset.Evaluate(m_timeCurrent);
                    // Only the visual child is offset sideways. The root and its sphere collider
                    // keep the straight path, so hits are tested along that path.
                    m_bulletVisual.transform.localPosition = new Vector3(_xValue * m_weapon.curveFactor, 0, 0);
                }

                if (isHoming && homingTarget != null)
                {
                    var monkRef = homingTarget.GetComponentInParent<PossessedMonk>();
                    // Steering stops while the target belongs to a dead PossessedMonk; any other
                    // target is followed.
                    if (monkRef == null || monkRef != null && monkRef.CurrentState != PossessedMonk.MonkState.Dead)
                    {
                        // Slerp by deltaTime times homingForce turns a fraction of the remaining
                        // angle each frame, about 3% at 60 fps with the default of 2.
                        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation((homingTarget.transform.position - transform.position).normalized), Time.deltaTime * homingForce);
                    }
                }
                break;
        }
	}

    public void OnAlive()
    {
       
    }

    public void OnDead()
    {
        // Unity's overloaded equality reports a destroyed object as null, so a call that arrives
        // after the bullet is gone does nothing.
        if (this == null)
            return;

        // Destroy takes effect at the end of the frame, so the transform can still be read to
        // place the impact below.
        Destroy(gameObject);

        if (chBh.bulletImpact != null)
        {
            Instantiate(chBh.bulletImpact, transform.position, transform.rotation);
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Monk")
        {
            OnHit(coll.gameObject);
        }

        if (coll.tag == "homing" && isHoming)
        {
            homingTarget = coll.gameObject;
        }

        if (coll.attachedRigidbody != null)
        {
            var _chBhRef = coll.attachedRigidbody.GetComponent<CharacterBehaviour>();
            if (_chBhRef != null && _chBhRef != chBh)
            {
                Debug.Log("[" + transform.name + "] Trying to kill God: " + coll.gameObject.name);
                OnHit(_chBhRef.gameObject);
            }
        }

        // A stopper ends the bullet with no target, so no effect prefabs are spawned.
        if ((coll.attachedRigidbody != null && coll.attachedRigidbody.GetComponent<BulletStopper>() != null) || coll.gameObject.GetComponent<BulletStopper>() != null)
        {
            OnHit(null);
        }
    }

    void OnTriggerExit(Collider coll)
    {
        //When the monk is not triggered anymore
        if (coll.tag == "homing" && coll.gameObject == homingTarget)
        {
            homingTarget = null;
        }
    }

    public void OnHit(GameObject _objectHit)
    {
        if (_objectHit != null)
        {
            // Every prefab is spawned, but only those with a BulletEffect child are parented to
            // the target and started. The rest stay unparented at the hit position.
            for (int i = m_effectsPrefabs.Count - 1; i >= 0; i--)
            {
                GameObject _vfx = Instantiate(m_effectsPrefabs[i], _objectHit.transform.position, Quaternion.identity);
                BulletEffect _be = _vfx.GetComponentInChildren<BulletEffect>();
                if (_be != null)
                {
                    _vfx.transform.parent = _objectHit.transform;
                    _be.chBh = chBh;
                    _be.bulletOwner = this;
                    _be.m_target = _objectHit;

                    BulletEffectDamage _bed = _vfx.GetComponentInChildren<BulletEffectDamage>();
                    if (_bed != null)
                    {
                        // Damage is copied from the owner at the moment of the hit, not when the
                        // bullet was fired.
                        _bed.damageAmount = chBh.m_damageCurrent;
                    }


                    _be.SetState(BulletEffectState.Alive);
                }
            }
        }

        if (isDestroyingAfterHit)
            SetState(BulletState.Dead);
    }

    public void SetState(BulletState _newState)
    {
        m_state = _newState;

        switch (_newState)
        {
            case BulletState.Alive:
                OnAlive();
                break;

            case BulletState.Dead:
                OnDead();
                break;
        }
    }
}
