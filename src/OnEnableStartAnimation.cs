/*
 * Plays a clip when the object is enabled, through either a legacy Animation or a Mecanim
 * Animator, chosen by animationType. OnEnable either calls PlayAnimation at once or schedules it
 * through DelayedAction. It keeps the returned reference so that OnDisable can cancel a play that
 * is still pending. Unless isInLoop is set, PlayAnimation disables the component after starting
 * the clip; in the legacy case with isInLoop set, disabling the component also stops the clip.
 */
using UnityEngine;
using HeavyDutyInspector;

public class OnEnableStartAnimation : NamedMonoBehaviour
{
    public enum AnimationType
    {
        Legacy,
        Mecanim
    }

    public AnimationType animationType;

    /// <summary>
    /// The second argument is the animationType value these fields are tied to in the inspector: 0
    /// for Legacy, 1 for Mecanim.
    /// </summary>
    [HideConditional("animationType", 0)]
    public bool isInLoop;

    [HideConditional("animationType", 0)]
    public float fadeLength = 0.5f;

    [HideConditional("animationType", 0)]
    public int animationLayer = 1;

    [HideConditional("animationType", 0)]
    public float animationSpeed = 1.0f;

    [HideConditional("animationType", 0)]
    public bool isCrossFading;

    [HideConditional("animationType", 0)]
    public Animation animationComponent;

    [HideConditional("animationType", 1)]
    public Animator animatorComponent;

    /// <summary>
    /// A negative value makes PlayAnimation use the Animator.CrossFade overload that takes no layer
    /// argument.
    /// </summary>
    [HideConditional("animationType", 1)]
    public int animatorLayer = -1;

    [HideConditional("animationType", 1)]
    public float transitionDuration = 0.5f;

    public AnimationClip animationClip;
    /// <summary>
    /// Any value at or below zero, including the default -1, plays the clip on enable without
    /// scheduling.
    /// </summary>
    public float delay = -1.0f;

    private DelayedActionReference delayedRef;

    void OnDisable()
    {
        if (isInLoop && animationType == AnimationType.Legacy && animationComponent != null)
        {
            animationComponent.Stop(animationClip.name);
        }
        if (delayedRef != null)
        {
            delayedRef.Cancel();
        }
    }
    
	void OnEnable()
    {
		// A delayed play runs PlayAnimation later, so the component stays enabled until that call
		// disables it.
		if(delay > 0)
        {
			delayedRef = this.DelayedAction(PlayAnimation, delay);
		}
        else
        {
			PlayAnimation();				
		}
	}
	
	void PlayAnimation()
    {
        if (animationType == AnimationType.Legacy)
        {
            // If the clip is already playing, nothing restarts, so re-enabling the object mid-clip
            // does not reset it.
            if (animationComponent != null && !animationComponent.IsPlaying(animationClip.name))
            {
                animationComponent[animationClip.name].layer = animationLayer;
                if (isCrossFading)
                {
                    animationComponent.CrossFade(animationClip.name, fadeLength);
                }
                else 
                {
                    animationComponent.Play(animationClip.name);
                    // Speed is set only on the Play path, so a crossfade keeps the clip state's
                    // existing speed.
                    animationComponent[animationClip.name].speed = animationSpeed;
                }
            }
        }

        if (animationType == AnimationType.Mecanim)
        {
            if (animatorComponent != null)
            {
                if (animatorLayer >= 0)
                {
                    animatorComponent.CrossFade(animationClip.name, transitionDuration, animatorLayer);
                }
                else 
                {
                    animatorComponent.CrossFade(animationClip.name, transitionDuration);
                }
            }
        }

        if (!isInLoop)
        {
            enabled = false;
        }
	}
}
