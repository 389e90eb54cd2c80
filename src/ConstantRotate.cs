/*
 * Spins the object each frame in the chosen space, at a per-axis rate drawn with Rand.Range
 * between rotation and rotationMax each time it is enabled.
 */
using UnityEngine;

public class ConstantRotate : MonoBehaviour
{
	#region Variables
	public Vector3 rotation;
	public Vector3 rotationMax;
	public Space space;

	private Vector3 selectedRotation;
	#endregion

	#region Private Methods
	private void OnEnable()
	{
		selectedRotation = new Vector3(Rand.Range(rotation.x, rotationMax.x), Rand.Range(rotation.y, rotationMax.y), Rand.Range(rotation.z, rotationMax.z));
	}

	private void Update()
	{
		this.transform.Rotate(selectedRotation * Time.deltaTime, space);
	}
	#endregion
}
