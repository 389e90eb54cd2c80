using System.Collections.Generic;
using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// Enables scriptToActivate on the first contact with a listed tag, then stops listening.
/// </summary>
public class OnEnableOnHitGroundActivateScript : MonoBehaviour
{
	#region Variables
	public NamedMonoBehaviour scriptToActivate;
	[TagList(true)]
	public List<string> tags;
	#endregion

	#region Private Methods
	private void OnEnable()
	{
	}

	private void OnCollisionEnter(Collision coll)
	{
		// Collisions go through the same tag check as triggers.
		OnTriggerEnter(coll.collider);
	}

	private void OnTriggerEnter(Collider other)
	{
		// Contacts still reach a disabled behaviour, so enabled is what stops the listening.
		if(enabled && tags.Contains(other.tag)) {
			scriptToActivate.enabled = true;
			enabled = false;
		}
	}
	#endregion
}
