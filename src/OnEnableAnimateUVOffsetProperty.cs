/*
 * Works like the float property animator but on the material's mainTextureOffset. After Delay it
 * either snaps to destinationValue and disables itself, or tweens there one loop at a time,
 * changing the start or target by hand between loops for Restart, Yoyo and Incremental.
 * offsetValue is the span of the first loop. OnDisable restores destinationValue because Yoyo and
 * Incremental overwrite it.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using HeavyDutyInspector;
using UnityEngine;

public class OnEnableAnimateUVOffsetProperty : OnEnableAnimateProperty
{
	#region Variables
	public bool isTweeningValue = true;
	public int loops = 1;
	public LoopType loopType = LoopType.Yoyo;
	public Vector2 destinationValue;
	public bool resetOnDisabling;
	public bool onResetLoopSetValue;
	[HideConditional("onResetLoopSetValue", true)]
	public float resetLoopValue;
	public bool isBasedOnValue;
	public bool isTimeScaleIndependent;

	private Vector2 savedInitialValue;
	private Vector2 savedInitialDestination;
	private Vector2 offsetValue;
	private Material mat;
	private int currentLoops;
	private DelayedActionReference delayedAction;
	private Tweener tweener;
	#endregion

	#region Private Methods
	protected override void TweenProperty(Material mat, Action onComplete = null)
	{
		base.TweenProperty(mat);
		this.mat = mat;
		savedInitialDestination = destinationValue;
		currentLoops = 0;
		// Read now for a disable during the delay, and again once the delay is over.
		savedInitialValue = mat.mainTextureOffset;
		delayedAction = this.DelayedAction(() =>
        {
			savedInitialValue = mat.mainTextureOffset;
            offsetValue = destinationValue - savedInitialValue;
			if (isTweeningValue) TweenValue(onComplete);
			else {
				mat.mainTextureOffset = destinationValue;
				enabled = false;
			}
        }, Delay);
    }

	private void TweenValue(Action onComplete = null)
	{
		currentLoops++;
		// With isBasedOnValue the duration scales with the offset's distance, e.g. going from
		// (0,0) to (0.3,0.4) covers a distance of 0.5, so a duration of 3 gives 1.5 s.
		float duration = isBasedOnValue ? (Mathf.Abs((mat.mainTextureOffset - destinationValue).magnitude)) * GetDuration() : GetDuration();
		if (tweener != null) tweener.Kill();
		tweener = DOTween.To(()=>mat.mainTextureOffset, x=>mat.mainTextureOffset=x, destinationValue, duration).SetUpdate(isTimeScaleIndependent).OnComplete(()=> {
				if (onResetLoopSetValue) {
					mat.SetFloat(propertyName, resetLoopValue);
				} else {
					if (loopType == LoopType.Restart) mat.mainTextureOffset = savedInitialValue;
					else if (loopType == LoopType.Yoyo) {
						// Yoyo sets the target to the start after odd loops and back to the saved
						// destination after even loops.
						if (currentLoops % 2 == 1) destinationValue = savedInitialValue;
						else destinationValue = savedInitialDestination;
					} else if (loopType == LoopType.Incremental) {
						mat.mainTextureOffset = destinationValue;
						destinationValue += offsetValue;
					}
				}

				// The next loop starts from this completion callback; a loops value of -1 or below
				// never stops until disabling kills the tween.
				if (currentLoops < loops || loops <= -1) TweenValue(onComplete);
				else if (onComplete != null) onComplete();
			});
		if (useAnimationCurve) tweener.SetEase(animationCurve);
		else tweener.SetEase(ease);
    }

	protected override void OnDisable()
	{
		base.OnDisable();
		if (resetOnDisabling && mat != null)
            mat.mainTextureOffset = savedInitialValue;
        destinationValue = savedInitialDestination;
        if (delayedAction != null)
            delayedAction.Cancel();
        if (tweener != null)
            tweener.Kill();
    }
	#endregion
}
