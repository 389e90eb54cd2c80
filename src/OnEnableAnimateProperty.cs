/*
 * Base class that, each time the component is enabled, picks one material from a particle system's
 * renderer, a plain renderer or a projector. It hands that material to TweenProperty, which
 * subclasses override. The completion action it passes disables the component, so a later enable
 * runs again. Awake prepares the materials first, optionally giving this renderer its own
 * instances or copies so that tweening does not change other objects. Delay and GetDuration draw a
 * new random value on each call when their random flags are set.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using HeavyDutyInspector;
using UnityEngine;

public class OnEnableAnimateProperty : NamedMonoBehaviour
{
	#region Variables
	public string propertyName;
	public int matIndex;
	public bool isDurationRandom;
	[HideConditional("isDurationRandom", false)]
	public float duration;
	[HideConditional("isDurationRandom", true)]
	public Vector2 durationRandom;
	[HideConditional("useAnimationCurve", false)]
	public Ease ease = Ease.OutSine;
	public bool sharedMaterials;
	public bool createCopyOfMaterialsAndUseIt;
	public bool useAnimationCurve;
	[HideConditional("useAnimationCurve", true)]
	public AnimationCurve animationCurve;
	public bool isDelayRandom;
	[HideConditional("isDelayRandom", false)]
	public float delay;
	[HideConditional("isDelayRandom", true)]
	public Vector2 delayRandom;
	public bool useProjector;
	public string keywordToEnable = string.Empty;
	public bool useParticlesSystem;

	private Material[] materials;
	private Renderer cachedRenderer;
	#endregion

	#region Accessors
	public float Delay
	{
		get { return isDelayRandom ? Rand.Range(delayRandom.x, delayRandom.y) : delay; }
	}
	#endregion

	#region Private Methods
	private Material[] GetSharedMaterials(bool shared)
	{
		if(useParticlesSystem) return GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterials;
		if (!useProjector) {
			return cachedRenderer.sharedMaterials;
		}
		else return new Material[] {GetComponent<Projector>().material};
    }

	protected float GetDuration()
	{
		return isDurationRandom ? Rand.Range(durationRandom.x, durationRandom.y) : duration;
	}

	private void SetMaterials(Material[] mats, bool shared)
	{
		if(useParticlesSystem) GetComponent<ParticleSystem>().GetComponent<Renderer>().sharedMaterials = mats;
		else
        if (!useProjector) {
			cachedRenderer.sharedMaterials = mats;
        }
        else GetComponent<Projector>().material = mats[0];
	}

	private void Awake()
	{
		if(useParticlesSystem) {
			cachedRenderer = GetComponent<ParticleSystem>().GetComponent<Renderer>();
			// Unity's materials getter hands back per-renderer instances named with "(Instance)".
			// Storing them as the shared array lets later edits through sharedMaterials reach this
			// renderer only, and the name check skips renderers that are already instanced.
			if(cachedRenderer != null && !cachedRenderer.sharedMaterial.name.Contains("(Instance)") && !sharedMaterials)
				cachedRenderer.sharedMaterials = cachedRenderer.materials;
		}
		else if (!useProjector) {
			cachedRenderer = GetComponent<Renderer>();
			if(cachedRenderer != null && !cachedRenderer.sharedMaterial.name.Contains("(Instance)") && !sharedMaterials)
				cachedRenderer.sharedMaterials = cachedRenderer.materials;
		}

		if(createCopyOfMaterialsAndUseIt){
            // Copy the existing materials should only be ok if you dont want to modify them at all (just using them for tweening etc)
            List<Material> newMaterials = new List<Material>();
			foreach (var mat in GetSharedMaterials(true)) {
				Material newMat = new Material(mat);
                newMat.name += "(Copy)";
				newMaterials.Add(newMat);
			}
			SetMaterials(newMaterials.ToArray(), true);
        }
	}

	private void OnEnable()
	{
		Material mat = null;
		if (sharedMaterials) {
			// An index outside the material array quietly skips the whole animation for this
			// enable.
			if(GetSharedMaterials(true).Length <= matIndex || matIndex < 0) return;
			mat = GetSharedMaterials(true)[matIndex];	
		}
		else {
			if(GetSharedMaterials(false).Length <= matIndex || matIndex < 0) return;
			mat = GetSharedMaterials(false)[matIndex];
		}

		// The UV offset subclass animates mainTextureOffset rather than a named property, so it is
		// let through even when the material lacks propertyName.
		if(!mat.HasProperty(propertyName) && GetType().Name != typeof(OnEnableAnimateUVOffsetProperty).Name) return;

		if (!string.IsNullOrEmpty(keywordToEnable))
			mat.EnableKeyword(keywordToEnable);

		TweenProperty(mat, ()=> {
			enabled = false;
		});
    }

	protected virtual void TweenProperty(Material mat, Action onComplete = null)
	{

    }

    protected virtual void OnDisable()
    {
        // Stops coroutines such as the float subclass's blink loop; subclasses call this before
        // their own cleanup.
        StopAllCoroutines();
    }
	#endregion
}
