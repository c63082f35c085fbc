/*
 * Tints a sprite named "Background" with the saved filter color once play is running, keeping the
 * sprite's own alpha.
 */
using UnityEngine;

/// <summary>
/// Sprite with a filter.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI Sprite With Filter")]
public class UISpriteWithFilter : UISprite
{
	private bool changeColor;

	void LateUpdate()
	{
		if (GameManager.Instance != null && GameManager.Instance.IsPlay && !changeColor && gameObject.name.Equals("Background"))
		{
			// The flag makes the tint apply once, so later changes to the saved color are not
			// picked up.
			changeColor = true;
			Color newColor = SaveManager.MySettings.ColorFilter;
			newColor.a = color.a;
			color = newColor;
		}
	}
}
