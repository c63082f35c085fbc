// Stand-in for NGUI (EventDelegate): a call kept for later, either a method named on a target
// script (any access level) or a plain callback.
using System.Reflection;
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
		// Private methods of a base class are only found on that class, so walk up the hierarchy.
		for (System.Type type = mTarget.GetType(); type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(mTarget, null);
				return;
			}
		}
	}
}
