/*
 * On enable, optionally spawns an effect that either matches this object's rotation or is
 * unrotated. It then destroys the chosen component after delay seconds, or the whole GameObject
 * when no component is set or destroyGameObject is on.
 */
using HeavyDutyInspector;
using UnityEngine;

public class OnEnableDestroy : NamedMonoBehaviour
{	
	#region Variables
	[ComponentSelection]
	public Component componentToDestroy;
	public bool destroyGameObject;
	public bool spawnEffectOnDeath;
	[HideConditional("spawnEffectOnDeath", true)]
	public GameObject objToSpawn;
	public float delay;
	public bool isOrientingOnSpawner = true;
	#endregion
	
	#region Private Methods
	private void OnEnable()
	{
		if(spawnEffectOnDeath) Instantiate(objToSpawn, transform.position, (isOrientingOnSpawner) ? transform.rotation : Quaternion.identity);
		if(componentToDestroy == null || destroyGameObject)
			Destroy (gameObject, delay);
		else
			Destroy(componentToDestroy, delay);
	}
	#endregion
}
