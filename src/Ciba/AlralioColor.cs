using UnityEngine;

/// <summary>
/// The library's older name for CibaColor.
/// </summary>
public static class AlralioColor
{
    public static Color Alpha(Color c, float a)
    {
        return CibaColor.Alpha(c, a);
    }

    public static Color HexStrToColor(string hex)
    {
        return CibaColor.HexStrToColor(hex);
    }
}
