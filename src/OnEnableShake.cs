/*
 * Shakes the object's position, rotation and/or scale with DOTween each time it is enabled, using
 * the same duration, strength, vibrato and randomness for every chosen channel. Whichever selected
 * tween completes first disables the component, and OnDisable then kills all three tweens. While
 * the component is enabled, LateUpdate holds any constrained world-position axes at their values
 * from the moment of enabling.
 */
using UnityEngine;
using DG.Tweening;

public class OnEnableShake : MonoBehaviour
{
    public float duration;
    public float strength = 1;
    public bool tweenPosition;
    public bool tweenRotation;
    public bool tweenScale;
    public float randomness = 90;
    public int vibrato = 10;
    public bool constrainXPosition;
    public bool constrainYPosition;
    public bool constrainZPosition;

    private Tweener tweenerPos;
    private Tweener tweenerRot;
    private Tweener tweenerScale;
    private Vector3 originalPosition;

    void OnEnable()
    {
        // This world-space snapshot is the reference LateUpdate restores constrained axes to.
        originalPosition = transform.position;

        if (tweenPosition)
        {
            tweenerPos = transform.DOShakePosition(duration, strength, vibrato, randomness, false).OnComplete(() => enabled = false);
        }
        if (tweenRotation)
        {
            tweenerRot = transform.DOShakeRotation(duration, strength, vibrato, randomness).OnComplete(() => enabled = false);
        }
        if (tweenScale)
        {
            tweenerScale = transform.DOShakeScale(duration, strength, vibrato, randomness).OnComplete(() => enabled = false);
        }
    }

    void LateUpdate()
    {
        // Each constrained axis is reset to its snapshot value; e.g. with only Y constrained, a
        // shake offset of (0.3, 0.2, 0) from the start becomes (0.3, 0, 0).
        transform.position = new Vector3((constrainXPosition)? originalPosition.x : transform.position.x, (constrainYPosition) ? originalPosition.y : transform.position.y, (constrainZPosition) ? originalPosition.z : transform.position.z);
    }

    void OnDisable()
    {
        if (tweenerPos != null)
        {
            tweenerPos.Kill();
        }
        if (tweenerRot != null)
        {
            tweenerRot.Kill();
        }
        if (tweenerScale != null)
        {
            tweenerScale.Kill();
        }
    }
}
