using System.Globalization;
using UnityEngine;

public static class CibaColor
{
    /// <summary>
    /// The colour with its alpha replaced.
    /// </summary>
    public static Color Alpha(Color c, float a)
    {
        c.a = a;
        return c;
    }

    /// <summary>
    /// "RRGGBBAA" (or "RRGGBB", opaque) hex digits, as the define files write colours.
    /// </summary>
    public static Color HexStrToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }
}
