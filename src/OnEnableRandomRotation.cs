/*
 * Sets the rotation, local or world, to one Euler angle set picked at random from m_rotations on
 * each enable; the list needs at least one entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnEnableRandomRotation : MonoBehaviour
{
	#region Variables
	public bool m_isLocal;
	public List<Vector3> m_rotations;
	#endregion

	#region Public Methods
	public void OnEnable()
	{
		int rndIndex = Random.Range (0, m_rotations.Count);
		if(m_isLocal){
			transform.localRotation = Quaternion.Euler(m_rotations[rndIndex]);
		}else{
			transform.rotation = Quaternion.Euler(m_rotations[rndIndex]);
		}
	}
	#endregion
}
