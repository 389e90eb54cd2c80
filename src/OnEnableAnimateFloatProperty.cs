/*
 * Animates a float material property after Delay seconds, running one DOTween tween per loop and
 * chaining the next from its completion callback. Restart, Yoyo and Incremental loops are done by
 * hand, by changing the start or the target between loops. currentLoops counts finished tweens
 * against loops, and a loops value of -1 or below repeats forever. Yoyo and Incremental overwrite
 * the public value field, so savedInitialDestination keeps the configured target and OnDisable
 * puts it back.
 */
using System;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using HeavyDutyInspector;
using UnityEngine;

public class OnEnableAnimateFloatProperty : OnEnableAnimateProperty
{
	#region Variables
	public bool isTweeningValue = true;
	public int loops = 1;
	public LoopType loopType = LoopType.Yoyo;
	public float value;
	public bool resetOnDisabling;
	public bool onResetLoopSetValue;
	[HideConditional("onResetLoopSetValue", true)]
	public float resetLoopValue;
	public bool isBasedOnValue;
	public bool isTimeScaleIndependent;

	private float savedInitialValue;
	private float savedInitialDestination;
	private float offsetValue;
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
		savedInitialDestination = value;
		currentLoops = 0;
		// Read now for a disable during the delay, and again once the delay is over.
		savedInitialValue = mat.GetFloat(propertyName);
		delayedAction = this.DelayedAction(() =>
        {
			savedInitialValue = mat.GetFloat(propertyName);
            offsetValue = value - savedInitialValue;
			if (isTweeningValue) TweenValue(onComplete);
			else {
				// Without tweening, a loops value of -1 blinks between value and the start value
				// every Delay seconds until disabling stops the coroutine; any other loops value
				// snaps to value once.
				if (loops == -1) StartCoroutine(BlinkCoroutine());
				else {
					mat.SetFloat(propertyName, value);
					enabled = false;
				}
			}
        }, Delay);
    }

	private void TweenValue(Action onComplete = null)
	{
		currentLoops++;
		// With isBasedOnValue the duration scales with the distance left, e.g. going from 0.2 to 1
		// with a duration of 2 takes 1.6 s.
		float duration = isBasedOnValue ? (Mathf.Abs(mat.GetFloat(propertyName) - value)) * GetDuration() : GetDuration();
		if (tweener != null) tweener.Kill();
		tweener = DOTween.To(()=>mat.GetFloat(propertyName), x=>mat.SetFloat(propertyName, x), value, duration).SetUpdate(isTimeScaleIndependent).OnComplete(()=> {
				if (onResetLoopSetValue) {
					mat.SetFloat(propertyName, resetLoopValue);
				} else {
					if (loopType == LoopType.Restart) mat.SetFloat(propertyName, savedInitialValue);
					else if (loopType == LoopType.Yoyo) {
						// Yoyo flips the target after each loop: with start 0, value 1 and loops 3
						// it runs 0→1, then 1→0, then 0→1.
						if (currentLoops % 2 == 1) value = savedInitialValue;
						else value = savedInitialDestination;
					} else if (loopType == LoopType.Incremental) {
						mat.SetFloat(propertyName, value);
						// Incremental pushes the target on by the first loop's span, e.g. 0 to 1,
						// then 1 to 2.
						value += offsetValue;
					}
				}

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
			mat.SetFloat(propertyName, savedInitialValue);
		value = savedInitialDestination;
		if (delayedAction != null)
			delayedAction.Cancel();
		if (tweener != null)
			tweener.Kill();
    }

	private IEnumerator BlinkCoroutine()
    {
        int count = 0;
        bool blink = true;

        do
        {
            mat.SetFloat(propertyName, blink ? value : savedInitialValue);

            blink = !blink;
            yield return new WaitForSeconds(Delay);
        }
        while (loops == -1 ? true : count < loops);
    }
	#endregion
}
