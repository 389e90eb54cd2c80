/*
 * Sets the particle system's renderer on or off to match activate whenever the component is
 * enabled, then turns itself off so the next enable applies it again.
 */
using UnityEngine;

public class OnEnableActivateParticleSystemRenderer : NamedMonoBehaviour
{
	#region Variables
	public bool activate;

	private ParticleSystem particleSystemComponent;
    #endregion

	#region Private Methods
	private void Awake()
	{
		particleSystemComponent = GetComponent<ParticleSystem>();
	}

	private void OnEnable()
	{
		if(particleSystemComponent != null){
			ParticleSystemRenderer rendererComponent = (ParticleSystemRenderer)particleSystemComponent.GetComponent<Renderer>();
			if(rendererComponent != null){
				rendererComponent.enabled = activate;
			}
		}
		enabled = false;
	}
	#endregion
}
