// Stand-in for HOTween: HOTween.To tweens named Vector3 properties of a target by reflection
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	/// <summary>
	/// Only two ease types exist here; HOTween defines many more.
	/// </summary>
	public enum EaseType { Linear, EaseOutQuad }

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endVal) { props.Add(new KeyValuePair<string, object>(propName, endVal)); return this; }
		public TweenParms Ease(EaseType easeType) { ease = easeType; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback function) { onComplete = function; return this; }
	}

	/// <summary>One running HOTween tween, on scaled time.</summary>
	public class Tweener
	{
		readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		object[] starts;
		float elapsed;

		internal Tweener(object target, float duration, TweenParms parms) { this.target = target; this.duration = duration; this.parms = parms; }

		/// <summary>Returns false once finished, or when its Unity target was destroyed.</summary>
		internal bool Step()
		{
			if (target is Object o && o == null) return false;
			if (starts == null)
			{
				starts = new object[parms.props.Count];
				for (int i = 0; i < starts.Length; i++) starts[i] = Access(parms.props[i].Key, null);
			}
			elapsed += Time.deltaTime;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			float e = t >= 1f ? 1f : parms.ease == EaseType.EaseOutQuad ? t * (2f - t) : t;
			for (int i = 0; i < starts.Length; i++) Access(parms.props[i].Key, Lerp(starts[i], parms.props[i].Value, e));
			if (t < 1f) return true;
			if (parms.onComplete != null) parms.onComplete();
			return false;
		}

		/// <summary>Reads the named public property, or writes it when value is not null.</summary>
		object Access(string name, object value)
		{
			PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
			if (p == null) throw new System.MissingMemberException(target.GetType().Name, name);
			if (value == null) return p.GetValue(target);
			p.SetValue(target, value);
			return value;
		}

		/// <summary>
		/// Only Vector3 values can be blended, so a property of any other type fails the cast,
		/// whereas HOTween also tweens floats and colors.
		/// </summary>
		static object Lerp(object a, object b, float t)
		{
			return (Vector3)a * (1f - t) + (Vector3)b * t;
		}
	}

	public static class HOTween
	{
		static HOTweenUpdater updater;
		static readonly List<Tweener> tweens = new List<Tweener>();

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (updater == null)
			{
				tweens.Clear();
				updater = new GameObject("[HOTween]").AddComponent<HOTweenUpdater>();
			}
			Tweener tweener = new Tweener(target, duration, parms);
			tweens.Add(tweener);
			return tweener;
		}

		internal static void Update()
		{
			foreach (Tweener t in tweens.ToArray())
				if (!t.Step()) tweens.Remove(t);
		}
	}

	class HOTweenUpdater : MonoBehaviour
	{
		void Update() { HOTween.Update(); }
	}
}
