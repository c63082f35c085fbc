// Stand-in for NGUI (UIButtonMessage): a click on the button sends functionName to the target.
// The host clicks by sending "OnClick" to the button's object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	/// <summary>
	/// Receiver of the message; the button's own object when left empty.
	/// </summary>
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		// The button passes itself, so one handler can tell several buttons apart.
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
