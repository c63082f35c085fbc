// Stand-in for NGUI (TweenColor): blends the colour of the object's widget.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		widget.color = new Color(Mathf.Lerp(from.r, to.r, factor), Mathf.Lerp(from.g, to.g, factor),
			Mathf.Lerp(from.b, to.b, factor), Mathf.Lerp(from.a, to.a, factor));
	}

	/// <summary>
	/// Blends from the current colour to the given one.
	/// </summary>
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		UIWidget widget = go.GetComponent<UIWidget>();
		comp.from = widget != null ? widget.color : comp.to;
		comp.to = color;
		return comp;
	}
}
