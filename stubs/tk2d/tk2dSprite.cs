// Stand-in for 2D Toolkit (tk2dSprite, tk2dClippedSprite): the art is missing, so a sprite only
// keeps which sprite it shows, its colour and its clip rectangle.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	// Sprites set by name get ids of their own, above the small numeric ids the scripts use.
	static Dictionary<string, int> sNameIds = new Dictionary<string, int>();

	public Color color = Color.white;

	int mSpriteId;
	public int spriteId
	{
		get { return mSpriteId; }
	}

	public void SetSprite(int newSpriteId)
	{
		mSpriteId = newSpriteId;
	}

	public void SetSprite(string spriteName)
	{
		int id;
		if (!sNameIds.TryGetValue(spriteName, out id))
		{
			id = 1000 + sNameIds.Count;
			sNameIds[spriteName] = id;
		}
		mSpriteId = id;
	}
}

/// <summary>
/// Sprite drawn only inside ClipRect (0..1 of the sprite); the HP bars shift it to show the HP left.
/// </summary>
public class tk2dClippedSprite : tk2dSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}
