using UnityEngine;

/// <summary>
/// Sits on the turning part of a character and fires its bullet prefab forward, at most
/// m_fireRate bullets a second. Bullet reads the curve settings to wave its visual.
/// </summary>
public class Weapon : MonoBehaviour
{
    public GameObject m_bulletPrefab;
    public float m_fireRate = 4;

    public float curveSpeedMultiplier = 1;
    public AnimationCurve m_trajectoryOffset;
    public float curveFactor;

    private float m_nextFireTime;

    public void Fire(CharacterBehaviour _owner)
    {
        if (Time.time < m_nextFireTime)
            return;

        m_nextFireTime = Time.time + 1 / m_fireRate;

        Bullet bullet = Instantiate(m_bulletPrefab, transform.position, transform.rotation).GetComponent<Bullet>();
        bullet.m_weapon = this;
        bullet.chBh = _owner;
        bullet.Init();
    }
}
