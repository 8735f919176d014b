using UnityEngine;

/// <summary>
/// The library's older name for CibaDir2D (same angle convention: 0 = up, counter-clockwise positive).
/// </summary>
public static class AlralioDir2D
{
    public static float DirToAngle(Vector3 dir)
    {
        return CibaDir2D.DirToAngle(dir);
    }

    public static Vector2 AngleToDir(float angle)
    {
        return CibaDir2D.AngleToDir(angle);
    }
}
