/*
 * Replaces the global Time.timeScale while this component is enabled. The prior value is captured
 * on every enable so OnDisable can put it back when restoring is on.
 */
using UnityEngine;

public class OnEnableSetTimeScale : MonoBehaviour
{
    public float m_newTimeScale;
    public bool m_restorePreviousOnDisable;

    private float m_previousTimeScale = 1;

    public void OnEnable()
    {
        m_previousTimeScale = Time.timeScale;
        Time.timeScale = m_newTimeScale;
    }

    public void OnDisable()
    {
        if (m_restorePreviousOnDisable)
        {
            Time.timeScale = m_previousTimeScale;
        }
    }
}
