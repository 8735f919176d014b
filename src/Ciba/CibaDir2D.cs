using UnityEngine;

/// <summary>
/// 2D headings as Z euler angles in degrees: 0 points up (+y), positive turns counter-clockwise,
/// so a transform with eulerAngles.z == DirToAngle(dir) has transform.up == dir.
/// </summary>
public static class CibaDir2D
{
    public static float DirToAngle(this Vector3 dir)
    {
        return Mathf.Atan2(-dir.x, dir.y) * Mathf.Rad2Deg;
    }

    public static Vector2 AngleToDir(float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        return new Vector2(-Mathf.Sin(rad), Mathf.Cos(rad));
    }

    /// <summary>
    /// Signed angle from a to b in degrees, positive counter-clockwise, in [-180, 180].
    /// </summary>
    public static float Angle(Vector2 a, Vector2 b)
    {
        return Vector2.SignedAngle(a, b);
    }

    /// <summary>
    /// How far dir is from the heading angle, in degrees, in [0, 180].
    /// </summary>
    public static float Angle(Vector2 dir, float angle)
    {
        return Mathf.Abs(Mathf.DeltaAngle(DirToAngle(dir), angle));
    }

    /// <summary>
    /// Turns the heading angle toward dir by at most speed degrees a second; true once it points along dir.
    /// </summary>
    public static bool RotateToDir(Vector3 dir, ref float angle, float speed)
    {
        float target = DirToAngle(dir);
        angle = Mathf.MoveTowardsAngle(angle, target, speed * Time.deltaTime);
        return Mathf.Approximately(Mathf.DeltaAngle(angle, target), 0);
    }

    /// <summary>
    /// Whether the points are closer than d in the plane (depth ignored).
    /// </summary>
    public static bool DistanceLessThan(Vector3 a, Vector3 b, float d)
    {
        return DistanceSqr(a, b) < d * d;
    }

    /// <summary>
    /// Squared distance in the plane (depth ignored).
    /// </summary>
    public static float DistanceSqr(Vector3 a, Vector3 b)
    {
        float dx = a.x - b.x;
        float dy = a.y - b.y;
        return dx * dx + dy * dy;
    }
}
