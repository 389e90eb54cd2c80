using DG.Tweening;
using UnityEngine;

/// <summary>
/// Tweens the depth-of-field focus range to focusRange on each enable, then disables itself. It
/// runs on unscaled time, so it finishes while game over freezes time. The image effect that reads
/// currentFocusRange belongs to the renderer.
/// </summary>
public class OnEnableTweenDepthOfField : NamedMonoBehaviour
{
	#region Variables
	public float focusRange;
	public float duration = 1.0f;
	public float currentFocusRange;
	#endregion

	#region Private Methods
	private void OnEnable()
	{
		DOTween.To(()=> currentFocusRange, x=> currentFocusRange = x, focusRange, duration).SetUpdate(true).OnComplete(()=> enabled = false);
	}
	#endregion
}
