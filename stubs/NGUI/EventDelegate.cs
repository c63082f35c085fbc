// Stand-in for NGUI (EventDelegate): a call kept for later, either a method named on a target
// script (any access level) or a plain callback.
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}
		// Found by name as the engine finds its messages, base classes' private methods included.
		Engine.CallMethod(mTarget, mMethodName, null);
	}
}
