/*
 * On each enable, snaps the scale to startScale and tweens it to endScale with HOTween, disabling
 * itself when done so the next enable replays the tween.
 */
using Holoville.HOTween;
using UnityEngine;

public class OnEnableChangeScale : NamedMonoBehaviour
{
	#region Variables
	public Vector3 startScale;
	public Vector3 endScale;
	public EaseType scaleEase;
	public float scaleTime;
	public bool startFromPrefabScale;
	#endregion

	#region Private Methods
	private void Awake()
	{
		// This runs once in Awake, so every replay starts from the scale the object had before any
		// tween.
		if (startFromPrefabScale) startScale = transform.localScale;
	}

	private void OnEnable()
	{
		transform.localScale = startScale;
		HOTween.To(transform, scaleTime, new TweenParms().Prop("localScale", endScale).Ease(scaleEase).OnComplete(()=>{
			enabled = false;
		}));
	}
	#endregion
}
