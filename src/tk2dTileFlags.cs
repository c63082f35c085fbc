/// <summary>
/// Tile flip and rotation bits set at bits 24 to 26, leaving the lower 24 bits clear.
/// </summary>
[System.Flags]
public enum tk2dTileFlags : int
{
	None = 0,
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26,
};
