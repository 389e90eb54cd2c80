// Stand-in for DOTween: DOTween.To, the settings extensions and the hidden behaviour that advances tweens
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static DOTweenUpdater updater;
		static readonly List<Tween> tweens = new List<Tween>();

		/// <summary>Registers a tween; (re)creates the updater, dropping old tweens, when it is missing or destroyed.</summary>
		internal static T Add<T>(T tween) where T : Tween
		{
			if (updater == null)
			{
				tweens.Clear();
				updater = new GameObject("[DOTween]").AddComponent<DOTweenUpdater>();
			}
			tweens.Add(tween);
			return tween;
		}

		internal static void Update()
		{
			foreach (Tween t in tweens.ToArray())
				if (t.active) t.Step();
			tweens.RemoveAll(t => !t.active);
		}

		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			// Only float, int, Vector2 and Color have To overloads here, whereas DOTween also
			// offers Vector3, Quaternion and other types.
			return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a * (1f - t) + b * t));
		}

		public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return Add(new TweenerCore<int, int, NoOptions>(getter, setter, endValue, duration, (a, b, t) => (int)System.Math.Round(a * (1.0 - t) + b * (double)t)));
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, (a, b, t) => a * (1f - t) + b * t));
		}

		public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Add(new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, (a, b, t) => a * (1f - t) + b * t));
		}
	}

	class DOTweenUpdater : MonoBehaviour
	{
		void Update() { DOTween.Update(); }
	}

	public static class TweenSettingsExtensions
	{
		/// <summary>loops -1 repeats forever.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
		public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		/// <summary>true: advance on Time.unscaledDeltaTime, false: on Time.deltaTime.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	/// <summary>
	/// Kill here takes no complete argument, unlike DOTween's Kill, which jumps to the end and
	/// fires completion when passed true.
	/// </summary>
	public static class TweenExtensions
	{
		/// <summary>Stops the tween where it is, without its completion callback.</summary>
		public static void Kill(this Tween t) { t.active = false; }
	}
}
