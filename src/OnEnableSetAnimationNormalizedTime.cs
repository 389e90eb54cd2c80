/*
 * Each enable plays the clip on the Animation and seeks it to the given normalized time (0 is the
 * start, 1 the end), then disables itself.
 */
using UnityEngine;

public class OnEnableSetAnimationNormalizedTime : NamedMonoBehaviour
{
	public Animation animationComponent;
	public AnimationClip clipToPlay;
	public float normalizedTime = 0.0f;
	
	void OnEnable()
    {
		if(animationComponent != null && clipToPlay != null)
        {
			animationComponent.Play(clipToPlay.name);
			animationComponent[clipToPlay.name].normalizedTime = normalizedTime;
		}

        enabled = false;
	}
}
