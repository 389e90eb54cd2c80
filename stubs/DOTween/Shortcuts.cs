// Stand-in for DOTween: the AudioSource, UI Image and Transform shortcut tweens
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration)
		{
			return DOTween.To(() => target.volume, x => target.volume = x, endValue, duration);
		}

		/// <summary>Tweens the alpha only; the colour channels stay as they are when each update runs.</summary>
		public static TweenerCore<Color, Color, ColorOptions> DOFade(this UnityEngine.UI.Image target, float endValue, float duration)
		{
			return DOTween.Add(new TweenerCore<Color, Color, ColorOptions>(() => target.color, x => target.color = x, new Color(0f, 0f, 0f, endValue), duration,
				(a, b, t) => { Color c = target.color; c.a = a.a * (1f - t) + b.a * t; return c; }));
		}

		/// <summary>
		/// This stub shakes the world position and has no fade-out flag, so the shake always
		/// shrinks; DOTween's own DOShakePosition shakes the local position.
		/// </summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping)
		{
			return DOTween.Add(new ShakeTweener(() => target.position, x => target.position = x, duration, strength, vibrato, randomness, snapping));
		}

		/// <summary>
		/// This stub shakes the world euler angles, where DOTween's own DOShakeRotation shakes the
		/// local rotation.
		/// </summary>
		public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness)
		{
			return DOTween.Add(new ShakeTweener(() => target.eulerAngles, x => target.eulerAngles = x, duration, strength, vibrato, randomness, false));
		}

		public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness)
		{
			return DOTween.Add(new ShakeTweener(() => target.localScale, x => target.localScale = x, duration, strength, vibrato, randomness, false));
		}
	}

	/// <summary>
	/// Moves through random offsets of up to strength, about vibrato direction changes per second, each
	/// turning away from the previous one by up to randomness degrees, shrinking linearly to zero at the end.
	/// </summary>
	class ShakeTweener : Tweener
	{
		readonly DOGetter<Vector3> getter;
		readonly DOSetter<Vector3> setter;
		readonly Vector3[] offsets;
		readonly bool snapping;
		Vector3 start;

		internal ShakeTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength, int vibrato, float randomness, bool snapping)
		{
			this.getter = getter; this.setter = setter; this.duration = duration; this.snapping = snapping;
			int n = Mathf.Max(2, Mathf.RoundToInt(vibrato * duration));
			offsets = new Vector3[n + 1];
			Vector3 dir = RandomDirection();
			float mix = Mathf.Clamp01(randomness / 180f);
			for (int i = 1; i < n; i++)
			{
				dir = (dir * -(1f - mix) + RandomDirection() * mix).normalized;
				offsets[i] = dir * (strength * (1f - (float)(i - 1) / n));
			}
		}

		static Vector3 RandomDirection()
		{
			Vector3 v;
			do v = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
			while (v.magnitude < 0.01f);
			return v.normalized;
		}

		internal override void Begin() { start = getter(); }

		internal override void Apply(float t, int loop)
		{
			float p = t * (offsets.Length - 1);
			int i = Mathf.Min((int)p, offsets.Length - 2);
			Vector3 v = start + offsets[i] * (1f - (p - i)) + offsets[i + 1] * (p - i);
			if (snapping) v = new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));
			setter(v);
		}

		internal override void Finish(int count) { setter(start); }
	}
}
