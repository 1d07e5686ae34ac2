// Replacement of the HOTween tween library (Holoville.HOTween): the calls the game makes, tweening float, Vector3,
// Color and rotation over game time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { EaseOutQuad, EaseInQuint, EaseOutQuint, EaseOutSine, EaseOutBack, EaseOutExpo }

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease;

		public TweenParms Prop(string property, object endValue)
		{
			props.Add(new KeyValuePair<string, object>(property, endValue));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}
	}

	public static class HOTween
	{
		class Tween
		{
			public object target, from, to;
			public string property;
			public Action<object> set;
			public float duration, elapsed;
			public EaseType ease;
		}

		static readonly List<Tween> tweens = new List<Tween>();
		static GameObject driver;

		/// <summary>
		/// Returns nothing here, while the real HOTween.To returns the Tweener it creates.
		/// </summary>
		public static void To(object target, float duration, string property, object endValue)
		{
			To(target, duration, new TweenParms().Prop(property, endValue));
		}

		// A new tween of a property replaces the one running on it.
		public static void To(object target, float duration, TweenParms parms)
		{
			if (driver == null)
			{
				driver = new GameObject("HOTween driver");
				UnityEngine.Object.DontDestroyOnLoad(driver);
				driver.AddComponent<TweenDriver>();
			}
			foreach (KeyValuePair<string, object> prop in parms.props)
			{
				System.Reflection.PropertyInfo p = target.GetType().GetProperty(prop.Key);
				System.Reflection.FieldInfo f = target.GetType().GetField(prop.Key);
				Tween tween = new Tween { target = target, property = prop.Key, to = prop.Value, duration = duration, ease = parms.ease };
				tween.from = p != null ? p.GetValue(target) : f.GetValue(target);
				tween.set = v => { if (p != null) p.SetValue(target, v); else f.SetValue(target, v); };
				tweens.RemoveAll(t => t.target == target && t.property == prop.Key);
				tweens.Add(tween);
			}
		}

		/// <summary>
		/// Returns nothing here, while the real Kill returns how many tweens it killed.
		/// </summary>
		public static void Kill(object target) { tweens.RemoveAll(t => t.target == target); }

		internal static void Step(float deltaTime)
		{
			foreach (Tween t in tweens.ToList())
			{
				UnityEngine.Object o = t.target as UnityEngine.Object;
				if ((object)o != null && o == null)
				{
					tweens.Remove(t);
					continue;
				}
				t.elapsed += deltaTime;
				float k = Math.Min(t.elapsed / t.duration, 1);
				t.set(Lerp(t.from, t.to, Ease(t.ease, k)));
				if (k >= 1) tweens.Remove(t);
			}
		}

		static object Lerp(object from, object to, float k)
		{
			// Only float, Color, Vector3 and Quaternion are handled; other types fail at the
			// Vector3 cast, while the real library has plugins for more types.
			if (to is float) return (float)from + ((float)to - (float)from) * k;
			if (to is Color) return (Color)from + ((Color)to - (Color)from) * k;
			Vector3 start = from is Quaternion ? ((Quaternion)from).eulerAngles : (Vector3)from;
			Vector3 value = start + ((Vector3)to - start) * k;
			return from is Quaternion ? (object)Quaternion.Euler(value) : value;
		}

		static float Ease(EaseType ease, float k)
		{
			switch (ease)
			{
				case EaseType.EaseInQuint: return (float)Math.Pow(k, 5);
				case EaseType.EaseOutQuint: return 1 - (float)Math.Pow(1 - k, 5);
				case EaseType.EaseOutSine: return (float)Math.Sin(k * Math.PI / 2);
				case EaseType.EaseOutBack: return 1 + 2.70158f * (float)Math.Pow(k - 1, 3) + 1.70158f * (float)Math.Pow(k - 1, 2);
				case EaseType.EaseOutExpo: return k >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * k);
				default: return 1 - (1 - k) * (1 - k);
			}
		}
	}

	class TweenDriver : MonoBehaviour
	{
		void Update() { HOTween.Step(Time.deltaTime); }
	}
}
