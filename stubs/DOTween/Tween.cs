// Stand-in for DOTween: the tween classes, their delegates, option types and enums
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, OutSine, OutQuad }

	public enum LoopType { Restart, Yoyo, Incremental }

	/// <summary>Base of every tween: delay, loops, ease and time source; the subclass writes the value.</summary>
	public abstract class Tween
	{
		internal float duration, delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal AnimationCurve curve;
		internal bool unscaled;
		internal TweenCallback onComplete;
		internal bool active = true;
		bool started;
		float elapsed;

		internal abstract void Begin();
		internal abstract void Apply(float t, int loop);
		internal abstract void Finish(int loopCount);

		internal float Eased(float t)
		{
			if (curve != null && curve.length > 0) return curve.Evaluate(t * curve[curve.length - 1].time);
			switch (ease)
			{
				case Ease.OutSine: return Mathf.Sin(t * Mathf.PI * 0.5f);
				case Ease.OutQuad: return t * (2f - t);
				default: return t;
			}
		}

		/// <summary>Advances by this frame's (scaled or unscaled) delta; completes after the last loop.</summary>
		internal void Step()
		{
			float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			if (!started)
			{
				delay -= dt;
				if (delay > 0f) return;
				dt = -delay;
				started = true;
				Begin();
			}
			elapsed += dt;
			float d = Mathf.Max(duration, 0.0001f);
			int loop = (int)(elapsed / d);
			int count = Mathf.Max(loops, 1);
			if (loops >= 0 && loop >= count)
			{
				active = false;
				Finish(count);
				if (onComplete != null) onComplete();
				return;
			}
			Apply((elapsed - loop * d) / d, loop);
		}
	}

	public abstract class Tweener : Tween { }
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	/// <summary>Tweens a value from the getter's value at start to an end value, through a lerp that is exact at 0 and 1.</summary>
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener
	{
		readonly DOGetter<T1> getter;
		readonly DOSetter<T1> setter;
		readonly T2 end;
		readonly System.Func<T1, T2, float, T1> lerp;
		T1 start;

		internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 end, float duration, System.Func<T1, T2, float, T1> lerp)
		{
			this.getter = getter; this.setter = setter; this.end = end; this.duration = duration; this.lerp = lerp;
		}

		internal override void Begin() { start = getter(); }

		internal override void Apply(float t, int loop)
		{
			bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
			float e = Eased(back ? 1f - t : t);
			setter(lerp(start, end, loopType == LoopType.Incremental ? e + loop : e));
		}

		internal override void Finish(int count)
		{
			float e = loopType == LoopType.Incremental ? count : loopType == LoopType.Yoyo && count % 2 == 0 ? 0f : 1f;
			setter(lerp(start, end, e));
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions { }
	public struct ColorOptions { }
	public struct VectorOptions { }
	public struct NoOptions { }
}
