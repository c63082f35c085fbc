// Stand-in for NGUI (UITweener, the base of the tweens): while enabled it moves a value from
// "from" to "to" over duration seconds of game time (after delay), then, for a one-shot tween,
// disables itself and runs onFinished and eventReceiver.callWhenFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	/// <summary>
	/// Once stops at the end; Loop starts over; PingPong goes back and forth (a pulse).
	/// </summary>
	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;

	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mDelayLeft;

	/// <summary>
	/// Applies the tween at factor 0 (from) to 1 (to).
	/// </summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
		}

		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		bool finished = false;
		if (style == Style.Loop)
		{
			mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1f; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1f; }
			mFactor = Mathf.Clamp01(mFactor);
		}
		else
		{
			finished = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
			mFactor = Mathf.Clamp01(mFactor);
		}
		OnUpdate(mFactor, finished);

		if (finished)
		{
			// Disabled before the callbacks, so a callback may start the tween again.
			enabled = false;
			foreach (EventDelegate del in onFinished.ToArray()) del.Execute();
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		onFinished.Add(new EventDelegate(callback));
	}

	/// <summary>
	/// Back to the start of the current direction, with the start value applied at once.
	/// </summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection > 0f ? 0f : 1f;
		OnUpdate(mFactor, false);
	}

	public void Play(bool forward = true)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	/// <summary>
	/// The tween of that type on the object (added if missing), restarted forward over duration.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.enabled = true;
		return comp;
	}
}
