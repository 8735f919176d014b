using UnityEngine;

/// <summary>
/// Plane math helpers, plus the Vector3 depth extensions Z and Z0.
/// </summary>
public static class CibaMath
{
    /// <summary>
    /// Unit vector at deg degrees counter-clockwise from the +x axis (0 = right, 90 = up).
    /// </summary>
    public static Vector3 AngleToDir(float deg)
    {
        float rad = deg * Mathf.Deg2Rad;
        return new Vector3(Mathf.Cos(rad), Mathf.Sin(rad), 0);
    }

    public static Vector3 Z(Vector2 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }

    /// <summary>
    /// The same point at depth z.
    /// </summary>
    public static Vector3 Z(this Vector3 v, float z = 0)
    {
        return new Vector3(v.x, v.y, z);
    }

    public static Vector3 Z0(this Vector3 v)
    {
        return new Vector3(v.x, v.y, 0);
    }
}
