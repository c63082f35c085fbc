// Stand-in for NGUI (UIEventListener): turns the "OnPress" message the host sends to an object
// into the onPress delegate the scripts subscribe to.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void BoolDelegate(GameObject go, bool state);

	public BoolDelegate onPress;

	void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	/// <summary>
	/// The listener of the object, added on first use.
	/// </summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
