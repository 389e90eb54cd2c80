using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Once InitCamera is called, keeps the centre of the playing characters in view, backing away
/// along its forward axis as they spread apart.
/// </summary>
public class CameraZoom : MonoBehaviour
{
    public float m_minDistance = 10;
    public float m_zoomFactor = 1;

    private bool m_isFollowing;

    public void InitCamera()
    {
        m_isFollowing = true;
    }

    void LateUpdate()
    {
        List<CharacterBehaviour> characters = MainGameFlow.Instance.AllPlayingCharacters;
        if (!m_isFollowing || characters.Count == 0)
            return;

        Vector3 centre = Vector3.zero;
        foreach (CharacterBehaviour ch in characters)
        {
            centre += ch.transform.position;
        }
        centre /= characters.Count;

        float spread = 0;
        foreach (CharacterBehaviour ch in characters)
        {
            spread = Mathf.Max(spread, Vector3.Distance(centre, ch.transform.position));
        }

        transform.position = centre - transform.forward * (m_minDistance + spread * m_zoomFactor);
    }
}
