/*
 * Sets this object's UIWidget to a target pixel size each time it is enabled, either at once or
 * through two DOTween tweens, one for width and one for height. Both tweens share the same curve,
 * duration, delay and time-scale mode. The instant path disables the component right away; the
 * animated path disables it only when the height tween completes.
 */
using UnityEngine;
using DG.Tweening;

public class OnEnableSetWidgetSize : NamedMonoBehaviour
{
	public Vector2 widgetSize;
	public bool animateSize;
	public AnimationCurve animationCurve;
	public float animationTime = 1.0f;
    public bool isTimeScaleIndependent;
    public float delay;

    private Tweener tweenerWidth;
    private Tweener tweenerHeight;

    void OnEnable()
    {
        UIWidget uiWidget = GetComponent<UIWidget>();
        if (uiWidget != null)
        {
            if (!animateSize)
            {
                // The casts drop the fraction, so a target of 120.9 gives a width of 120.
                uiWidget.width = (int)widgetSize.x;
                uiWidget.height = (int)widgetSize.y;
                enabled = false;
            }
            else
            {
                tweenerWidth = DOTween.To(() => uiWidget.width, x => uiWidget.width = x, (int)widgetSize.x, animationTime).SetEase(animationCurve).SetUpdate(isTimeScaleIndependent).SetDelay(delay);
                tweenerHeight = DOTween.To(() => uiWidget.height, x => uiWidget.height = x, (int)widgetSize.y, animationTime).SetEase(animationCurve).SetUpdate(isTimeScaleIndependent).SetDelay(delay).OnComplete(() => enabled = false);
            }
        }
    }

    /// <summary>
    /// Killing both tweens here stops an animation midway if the object is turned off before it
    /// finishes.
    /// </summary>
    void OnDisable()
    {
        if (tweenerWidth != null)
        {
            tweenerWidth.Kill();
        }

        if (tweenerHeight != null)
        {
            tweenerHeight.Kill();
        }
    }
}
