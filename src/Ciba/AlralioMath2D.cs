using UnityEngine;

public static class AlralioMath2D
{
    /// <summary>
    /// Whether the ray from origin along dir passes within radius of center (a circle behind the
    /// origin does not count, one around the origin does).
    /// </summary>
    public static bool RayIntersectionCircle(Vector2 origin, Vector2 dir, Vector2 center, float radius)
    {
        Vector2 d = dir.normalized;
        Vector2 toCenter = center - origin;
        if (toCenter.sqrMagnitude <= radius * radius)
        {
            return true;
        }
        float along = Vector2.Dot(toCenter, d);
        if (along < 0)
        {
            return false;
        }
        Vector2 closest = origin + d * along;
        return (center - closest).sqrMagnitude <= radius * radius;
    }
}
