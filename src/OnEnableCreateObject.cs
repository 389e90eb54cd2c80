/*
 * On each enable, instantiates objectToCreate at this object's position and rotation, optionally
 * parents it here, then disables itself so the next enable spawns again.
 */
using UnityEngine;

public class OnEnableCreateObject : NamedMonoBehaviour
{	
	#region Variables
	public GameObject objectToCreate;
	public bool onCreationSetChildOfThisObject;
	#endregion
	
	#region Private Methods
	private void OnEnable()
	{
		if(objectToCreate != null){
			GameObject createdObj = Instantiate(objectToCreate, transform.position, transform.rotation);
			if (onCreationSetChildOfThisObject) {
				createdObj.transform.parent = transform;
			}
		}
		enabled = false;
	}
	#endregion
}
