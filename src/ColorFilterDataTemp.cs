/*
 * Holds a palette of "#RRGGBB" strings and turns such a string into an opaque Unity color.
 */
using UnityEngine;

/// <summary>
/// Data temporary
/// </summary>
public static class ColorFilterDataTemp
{
    public static string[] COLOR_FILTER = { "#ffffff", "#BFE5FF", "#9EFFC7", "#FFD0A7", "#FFF6B2", "#FFC5BF", "#E9CAFF", "#BED3E8" };

    public static Color HexToColor(string hex)
    {
        // Index 0, the '#', is skipped, so a shorter string or non-hex digits makes Substring or
        // byte.Parse throw.
        byte r = byte.Parse(hex.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

}
