/*
 * After the base class picks a material, this waits Delay seconds. It then either tweens a color
 * property to a target using DOTween's own looping or sets the color at once, and it calls the
 * completion action either way. Disabling cancels the wait, kills the tween and can restore the
 * color read at the start.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public class OnEnableAnimateColorProperty : OnEnableAnimateProperty
{
	#region Variables
	public bool isTweeningValue = true;
	public Color color = Color.white;
	public int loops = 1;
	public LoopType loopType = LoopType.Yoyo;
	public bool tweenOnlyAlpha;
	public bool resetOnDisabling;

	private Color originalColor;
	private Material mat;
	private Tweener tweener;
	private DelayedActionReference delayedAction;
	#endregion

	#region Private Methods
	protected override void TweenProperty(Material mat, Action onComplete = null)
	{
		base.TweenProperty(mat);
		this.mat = mat;
		originalColor = mat.GetColor(propertyName);
		// Kills a tween left from an earlier enable so two tweens never write the same property at
		// once.
		if (tweener != null) tweener.Kill();

		Color finalColor = color;
		// Keeps the material's current RGB and takes only the alpha from color, e.g. a current
		// (1,0,0,1) with a color alpha of 0 targets (1,0,0,0).
		if (tweenOnlyAlpha) {
			finalColor = mat.GetColor(propertyName);
			finalColor.a = color.a;
		}

		delayedAction = this.DelayedAction(()=>{
			if (isTweeningValue) {
				tweener = DOTween.To(()=> mat.GetColor(propertyName) , x=> mat.SetColor(propertyName, x), finalColor, GetDuration()).SetLoops(loops, loopType).OnComplete(()=> {
					if (onComplete != null) onComplete();
				});
				if (useAnimationCurve) tweener.SetEase(animationCurve);
				else tweener.SetEase(ease);
			}
			else {
				mat.SetColor(propertyName, finalColor);
				if (onComplete != null) onComplete();
			}
        }, Delay);
    }

	protected override void OnDisable()
	{
		base.OnDisable();
		if (resetOnDisabling && mat != null)
            mat.SetColor(propertyName, originalColor);
        if (delayedAction != null)
            delayedAction.Cancel();
        if (tweener != null)
            tweener.Kill();
    }
	#endregion
}
