/*
 * Each enable sets the intensity of this object's Light, if it has one, then disables itself.
 */
using UnityEngine;

public class OnEnableSetLightIntensity : NamedMonoBehaviour
{
	public float intensity = 1.0f;

	
	void OnEnable()
    {
		if(GetComponent<Light>() != null)
        {
			GetComponent<Light>().intensity = intensity;
		}
        enabled = false;
	}
}
