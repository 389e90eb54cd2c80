using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns a wave of monks, one at each spawn point, when started and then every m_waveInterval
/// seconds until stopped.
/// </summary>
public class WaveManager : MonoBehaviour
{
    public GameObject m_monkPrefab;
    public List<Transform> m_spawnPoints;
    public float m_waveInterval = 5;

    private bool m_isSpawning;
    private float m_waveTimer;

    public void StartWave(bool _start)
    {
        m_isSpawning = _start;

        if (_start)
        {
            SpawnWave();
            m_waveTimer = m_waveInterval;
        }
    }

    void Update()
    {
        if (!m_isSpawning)
            return;

        m_waveTimer -= Time.deltaTime;
        if (m_waveTimer <= 0)
        {
            SpawnWave();
            m_waveTimer = m_waveInterval;
        }
    }

    void SpawnWave()
    {
        foreach (Transform spawnPoint in m_spawnPoints)
        {
            Instantiate(m_monkPrefab, spawnPoint.position, spawnPoint.rotation);
        }
    }
}
