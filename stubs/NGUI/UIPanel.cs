// Stand-in for NGUI (UIPanel): keeps the panel's alpha and its clip area, nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;

	/// <summary>
	/// Clip area: centre x, y and size width, height. The host sets it when it builds a clipped
	/// panel (a scroll view).
	/// </summary>
	public Rect clipRect;

	public Vector2 GetViewSize()
	{
		return new Vector2(clipRect.width, clipRect.height);
	}

	public void SetRect(float x, float y, float width, float height)
	{
		clipRect = new Rect(x, y, width, height);
	}
}
