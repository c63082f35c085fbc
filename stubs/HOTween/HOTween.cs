// Stand-in for HOTween (Holoville.HOTween): HOTween.To changes the named float field or property
// of any object to the given value over "duration" seconds of game time, then calls OnComplete; a
// tween on an engine object that was destroyed is dropped.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class TweenParms
	{
		internal string propName;
		internal float endValue;
		internal System.Action onComplete;

		public TweenParms Prop(string name, object value)
		{
			propName = name;
			endValue = System.Convert.ToSingle(value);
			return this;
		}

		public TweenParms OnComplete(System.Action callback)
		{
			onComplete = callback;
			return this;
		}
	}

	public static class HOTween
	{
		// The tweens run from one hidden object's Update, made again after an engine reset.
		static HOTweenRunner sRunner;

		public static void To(object target, float duration, TweenParms parms)
		{
			if (sRunner == null)
			{
				GameObject go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				sRunner = go.AddComponent<HOTweenRunner>();
			}
			sRunner.tweens.Add(new HOTweenRunner.Tween(target, duration, parms));
		}
	}

	public class HOTweenRunner : MonoBehaviour
	{
		internal class Tween
		{
			object mTarget;
			float mDuration, mElapsed, mFrom;
			TweenParms mParms;
			PropertyInfo mProperty;
			FieldInfo mField;

			public Tween(object target, float duration, TweenParms parms)
			{
				mTarget = target;
				mDuration = duration;
				mParms = parms;
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				mProperty = target.GetType().GetProperty(parms.propName, flags);
				if (mProperty == null) mField = target.GetType().GetField(parms.propName, flags);
				mFrom = Value;
			}

			float Value
			{
				get { return (float)(mProperty != null ? mProperty.GetValue(mTarget, null) : mField.GetValue(mTarget)); }
				set
				{
					if (mProperty != null) mProperty.SetValue(mTarget, value, null);
					else mField.SetValue(mTarget, value);
				}
			}

			/// <summary>
			/// Advances the tween; true once it has reached the end value.
			/// </summary>
			public bool Step(float delta)
			{
				mElapsed += delta;
				float t = mDuration > 0f ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
				Value = Mathf.Lerp(mFrom, mParms.endValue, t);
				return t >= 1f;
			}

			/// <summary>
			/// True once the engine object tweened was destroyed (its scene unloaded): the tween is
			/// then dropped without its callback, as HOTween kills it.
			/// </summary>
			public bool TargetDestroyed
			{
				get
				{
					Object target = mTarget as Object;
					return !ReferenceEquals(target, null) && target == null;
				}
			}

			public void Complete()
			{
				if (mParms.onComplete != null) mParms.onComplete();
			}
		}

		internal List<Tween> tweens = new List<Tween>();

		void Update()
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.TargetDestroyed)
				{
					tweens.Remove(tween);
					continue;
				}
				if (!tween.Step(Time.deltaTime)) continue;
				tweens.Remove(tween);
				tween.Complete();
			}
		}
	}
}
