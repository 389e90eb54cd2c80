using UnityEngine;

/// <summary>
/// The altar the leader is carried to; it drops the faith step pickups.
/// </summary>
public class Divinity : MonoBehaviour
{
    public GameObject m_possessionEffect;

    public void SpawnPickup()
    {
        Instantiate(MainGameFlow.Instance.m_allPickups.GetRandom(), transform.position, Quaternion.identity);
    }

    public void OnStartDivinityPossession()
    {
        Instantiate(m_possessionEffect, transform.position, Quaternion.identity);
    }
}
