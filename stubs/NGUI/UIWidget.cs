// Stand-in for NGUI (UIWidget and the widgets the scripts use): no drawing, each widget only keeps
// what the scripts set, so a host or a test can read it back.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	/// <summary>
	/// Alpha of the widget's colour; TweenAlpha fades through it.
	/// </summary>
	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	/// <summary>
	/// Share of the sprite drawn, 0 to 1 (HUD gauges; HOTween drives it by name).
	/// </summary>
	public float fillAmount { get; set; } = 1f;

	public void MakePixelPerfect()
	{
		// The art is missing, so there is no sprite size to take over; the widget keeps its size.
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	/// <summary>
	/// Part of the texture shown, in texture coordinates (the scrolling background shifts it).
	/// </summary>
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}

public class UI2DSprite : UIWidget
{
}

/// <summary>
/// Sprite sheet a UISprite draws from; only its identity is used.
/// </summary>
public class UIAtlas : MonoBehaviour
{
}
