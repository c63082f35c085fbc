// Stand-in for NGUI (UIScrollView): no dragging; it only goes back to where it started.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPosition;

	void Awake()
	{
		mStartPosition = transform.localPosition;
	}

	/// <summary>
	/// Scrolls back to the top of the content.
	/// </summary>
	public void ResetPosition()
	{
		transform.localPosition = mStartPosition;
	}
}
