/*
 * Plays each listed animation after its own delay whenever the object is enabled, using one
 * coroutine per animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnEnableAnimateWithDelay : MonoBehaviour
{
	#region Variables
	public List<Animation> m_animations;
	public float m_delayMin;
	public float m_delayMax = 1.0f;
	public bool m_randomDelay = true;
	#endregion

	#region Public Methods
	public void OnEnable()
	{
		foreach(Animation anim in m_animations){
			// With m_randomDelay off, every animation waits m_delayMax rather than m_delayMin.
			float tmpDelay = (m_randomDelay)? UnityEngine.Random.Range (m_delayMin, m_delayMax) : m_delayMax;
			StartCoroutine (PlayAnim (anim, tmpDelay));
		}
	}

	public IEnumerator PlayAnim(Animation _anim, float _delay)
	{
		yield return new WaitForSeconds (_delay);
		_anim.Play ();
	}
	#endregion
}
