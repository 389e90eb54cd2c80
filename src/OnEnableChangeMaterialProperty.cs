/*
 * Sets a float material property to a Rand.Range pick between propertyRandomValue's x and y on
 * each enable, then disables itself.
 */
using UnityEngine;

public class OnEnableChangeMaterialProperty : NamedMonoBehaviour
{
	#region Variables
	public string propertyName;
	public Vector2 propertyRandomValue;
    
	private Renderer rendererComponent;
    #endregion

	#region Private Methods
	private void Awake()
	{
		rendererComponent = GetComponent<Renderer>();
		// Gives this renderer its own material instance so the later sharedMaterial write does not
		// touch other objects.
		if(rendererComponent != null && !rendererComponent.sharedMaterial.name.Contains("(Instance"))
			rendererComponent.sharedMaterial = rendererComponent.material;
	}

	private void OnEnable()
	{
		if(rendererComponent != null){
			rendererComponent.sharedMaterial.SetFloat(propertyName, Rand.Range(propertyRandomValue.x, propertyRandomValue.y));
		}
		enabled = false;
	}
	#endregion
}
