// Stand-in for NGUI (UISlider): a value from 0 to 1. The host moves it by setting value; a change
// is sent as functionName(value) to the eventReceiver.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue) return;
			mValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
