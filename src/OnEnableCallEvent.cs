/*
 * Invokes unityEvent on each enable, then disables itself, so ForceCallEvent fires it again by
 * enabling the component.
 */
using UnityEngine.Events;

public class OnEnableCallEvent : NamedMonoBehaviour
{
	#region Variables
	public UnityEvent unityEvent;
	#endregion

	#region Public Methods
	public void ForceCallEvent()
	{
		enabled = true;
	}

	private void OnEnable()
	{
		if (unityEvent != null) {
			unityEvent.Invoke();
		}
		enabled = false;
	}
	#endregion
}
