/*
 * On enable, puts one material into the chosen slot of the renderer, then disables itself. If no
 * renderer is assigned, it uses this object's own Renderer.
 */
using UnityEngine;

public class OnEnableSwitchMaterials : NamedMonoBehaviour
{
	public int matIndexToReplace;
	public Material materialToReplace;

    [HeavyDutyInspector.ComponentSelection]
	public Renderer rendererComponent;

    void Awake()
    {

    }
	
	void OnEnable()
    {
		if(rendererComponent == null)
        {
			rendererComponent = GetComponent<Renderer>();
		}
		
		if(rendererComponent != null && materialToReplace != null && matIndexToReplace < rendererComponent.materials.Length)
        {
			// Renderer.materials returns a copy of the array, so the slot change takes effect only
			// when the whole array is assigned back.
			Material[] materials = rendererComponent.materials;
			materials[matIndexToReplace] = materialToReplace;
			rendererComponent.materials = materials;
		}
        enabled = false;
	}
}
