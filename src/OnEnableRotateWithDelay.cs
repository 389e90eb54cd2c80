/*
 * Spins the object at a steady rate after a wait that restarts every time it is enabled. OnEnable
 * picks the wait (a random value between m_delayMin and m_delayMax, or m_delayMax itself when
 * randomness is off), snapshots the current Euler angles and clears m_canRotate. The StartRotating
 * coroutine sets the flag once the wait ends, and Update then adds to the stored angles each
 * frame.
 */
using System.Collections;
using UnityEngine;

public class OnEnableRotateWithDelay : MonoBehaviour
{
    public Vector3 m_rotationAxes;
    public bool m_randomDelay = true;
    public float m_rotationSpeed = 1f;
    public float m_delayMin;
    public float m_delayMax = 1f;
    public bool m_isLocal;

    private bool m_canRotate;
    private Vector3 m_currentRotation = new Vector3(0, 0, 0);

    public void OnEnable()
    {
        float delay = m_randomDelay ? Random.Range(m_delayMin, m_delayMax) : m_delayMax;
        m_currentRotation = m_isLocal ? transform.localEulerAngles : transform.eulerAngles;
        m_canRotate = false;
        StartCoroutine(StartRotating(delay));
    }

    public void Update()
    {
        if (m_canRotate)
        {
            // Angles accumulate in the stored vector rather than being read back from the
            // transform; e.g. axes (0,1,0), speed 90 and a 0.5 s frame add 45 degrees around Y.
            m_currentRotation += m_rotationAxes * m_rotationSpeed * Time.deltaTime;

            if (m_isLocal)
            {
                transform.localRotation = Quaternion.Euler(m_currentRotation);
            }
            else
            {
                transform.rotation = Quaternion.Euler(m_currentRotation);
            }
        }
    }

    public IEnumerator StartRotating(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        m_canRotate = true;

        yield break;
    }
}
