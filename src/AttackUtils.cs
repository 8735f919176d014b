/*
 * Targeting and aiming helpers for units on the 2D XY plane; every routine zeroes or ignores z
 * before comparing positions. The RotateToTarget overloads turn a facing angle toward a point by
 * at most rotateSpeed degrees per second and report whether the aim counts as on target. A
 * positive targetRadius means "a ray along the facing hits a circle of that radius"; otherwise it
 * means "the angle gap is within targetAngleDiff". The finder methods scan UnitManager.allUnits,
 * skip friends via FactionTmp.IsFriend, and compare squared distances. ShootPointHit computes a
 * lead point, and AttackRangeFilter keeps one unit from being accepted twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackUtils {
    /// <summary>
    /// Remembers units already accepted, so each unit passes Test only once until Clear is called;
    /// lookups are linear scans of the list.
    /// </summary>
    public class AttackRangeFilter
    {
        List<Unit> cache = new List<Unit>(64);
        public void Clear() { cache.Clear(); }

        /// <summary>
        /// Records the unit that owns the pick. Several picks on the same unit count as one: only
        /// the first call returns true.
        /// </summary>
        public bool Test(ref TargetPick targetPick) {
            Unit unit = targetPick.GetOwnUnit();
            bool exist = cache.Contains(unit);
            if (!exist) { cache.Add(unit); }
            return !exist;
        }

        /// <summary>
        /// Appends without checking, so duplicates can be stored; Test still rejects the unit
        /// because Contains finds any copy.
        /// </summary>
        public void Add(Unit unit) {
            cache.Add(unit);
        }

        public bool Test(Unit unit) {
            bool exist = cache.Contains(unit);
            if (!exist) { cache.Add(unit); }
            return !exist;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt never shifts an entry that has not been checked yet;
        /// destroyed Unity objects compare equal to null here.
        /// </summary>
        public void ClearNull() {
            for (int i = cache.Count - 1; i >= 0; i--)
            {
                if (cache[i] == null)
                {
                    cache.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Transform variant. If turning, it writes the new angle back to the transform before testing,
    /// so both the angle check and the ray along t.up see this frame's turn.
    /// </summary>
    public static bool RotateToTarget(Vector3 targetPos,
        float targetRadius, float targetAngleDiff,
        Transform t, float rotateSpeed)
    {
        Vector3 myPos = t.position;
        // Dropping z keeps depth differences from tilting the direction to the target.
        myPos.z = 0;
        targetPos.z = 0;

        float angleToTarget = AlralioDir2D.DirToAngle(targetPos - myPos);
        float angleSelf = t.eulerAngles.z;

        // With rotateSpeed <= 0 nothing turns and only the aim test runs. Example: rotateSpeed 90
        // and deltaTime 0.02 allow at most 1.8 degrees this frame.
        if (rotateSpeed > 0) {
            angleSelf = Mathf.MoveTowardsAngle(angleSelf, angleToTarget, rotateSpeed * Time.deltaTime);
            t.eulerAngles = new Vector3(0, 0, angleSelf);
        }

        if (targetRadius <= 0) {
            if (Mathf.Abs(Mathf.DeltaAngle(angleSelf, angleToTarget)) <= targetAngleDiff) {
                return true;
            }
        }
        else {
            if (AlralioMath2D.RayIntersectionCircle(myPos, t.up, targetPos, targetRadius)) {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Variant with no transform; it only updates myAngle through ref. The aim test uses angleSelf
    /// and selfDir from before the step, so the true result reflects the facing at the start of the
    /// call.
    /// </summary>
    public static bool RotateToTarget(Vector3 targetPos,
        float targetRadius, float targetAngleDiff, 
        float rotateSpeed, Vector3 myPos, ref float myAngle)
    {
        myPos.z = 0;
        targetPos.z = 0;

        float angleToTarget = AlralioDir2D.DirToAngle(targetPos - myPos);
        Vector2 selfDir = AlralioDir2D.AngleToDir(myAngle);
        float angleSelf = myAngle;

        if (rotateSpeed > 0) {
            myAngle = Mathf.MoveTowardsAngle(angleSelf, angleToTarget, rotateSpeed * Time.deltaTime);
        }

        if (targetRadius <= 0) {
            if (Mathf.Abs(Mathf.DeltaAngle(angleSelf, angleToTarget)) <= targetAngleDiff) {
                return true;
            }
        }
        else {
            if (AlralioMath2D.RayIntersectionCircle(myPos, selfDir, targetPos, targetRadius)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unit variant; it keeps unit.rotateZ, the transform's euler angles and the cached unit.up in
    /// step. The angle check uses the angle from before this frame's turn, while the ray check uses
    /// unit.up after the turn.
    /// </summary>
    public static bool RotateToTarget(Vector3 targetPos,
        float targetRadius, float targetAngleDiff, 
        Unit unit, float rotateSpeed) {
        Vector3 myPos = unit.position;
        myPos.z = 0;
        targetPos.z = 0;

        float angleToTarget = AlralioDir2D.DirToAngle(targetPos - myPos);
        float angleSelf = unit.rotateZ;

        if (rotateSpeed > 0) {
            unit.rotateZ = Mathf.MoveTowardsAngle(angleSelf, angleToTarget, rotateSpeed * Time.deltaTime);
            unit.transform.eulerAngles = new Vector3(0, 0, unit.rotateZ);
            unit.up = unit.transform.up;
        }

        if (targetRadius <= 0) {
            if (Mathf.Abs(Mathf.DeltaAngle(angleSelf, angleToTarget)) <= targetAngleDiff) {
                return true;
            }
        }
        else {
            if (AlralioMath2D.RayIntersectionCircle(myPos, unit.up, targetPos, targetRadius)) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same two aim tests as RotateToTarget, but it never turns anything.
    /// </summary>
    public static bool IsAimInTarget(Vector3 targetPos,
        float targetRadius, float targetAngleDiff,
        Transform t)
    {
        Vector3 myPos = t.position;
        myPos.z = 0;
        targetPos.z = 0;

        if (targetRadius <= 0) {
            float angleToTarget = AlralioDir2D.DirToAngle(targetPos - myPos);
            float angleSelf = t.eulerAngles.z;

            if (Mathf.Abs(Mathf.DeltaAngle(angleSelf, angleToTarget)) <= targetAngleDiff) {
                return true;
            }
        }
        else {
            if (AlralioMath2D.RayIntersectionCircle(myPos, t.up, targetPos, targetRadius)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Variant that takes the facing as a direction vector instead of an angle or transform.
    /// </summary>
    public static bool IsAimInTarget(Vector3 targetPos,
        float targetRadius, float targetAngleDiff,
        Vector3 myPos, Vector3 myDir) {
        myPos.z = 0;
        targetPos.z = 0;

        if (targetRadius <= 0) {
            float toTarget = AlralioDir2D.DirToAngle(targetPos - myPos);
            float mine = AlralioDir2D.DirToAngle(myDir);
            if (Mathf.Abs(Mathf.DeltaAngle(mine, toTarget)) <= targetAngleDiff) {
                return true;
            }
        }
        else {
            if (AlralioMath2D.RayIntersectionCircle(myPos, myDir, targetPos, targetRadius)) {
                return true;
            }
        }
        return false;
    }

    // 锁定的敌人
    public static TargetPick PickAppointed(Unit target, Vector3 fromPos, Vector3 dir, float length)
    {
        // Casts against the unit mask of the target's layer. It returns the first hit, in array
        // order, that TargetPick.IsTarget accepts for this target; if no hit is accepted it
        // returns TargetPick.none.
        RaycastHit2D[] collides = Physics2D.RaycastAll(fromPos, dir, length, 
            LayerManager.GetLayer(target).unitMask);
        TargetPick picked = TargetPick.none;
        for (int i = 0; i < collides.Length; i++)
        {
            picked = TargetPick.IsTarget(target, ref collides[i]);
            if (picked)
            {
                break;
            }
        }
        return picked;
    }

    /// <summary>
    /// target is a unit that can be fired on now. targetPotential is a unit in the 1.2x wider band
    /// around range and arc, worth turning toward.
    /// </summary>
    public struct TargetFound
    {
        public Unit target;
        public Unit targetPotential;
    }
    /// <summary>
    /// Picks a target in the arc centred on orginRotateAngle. A valid locked target wins at once if
    /// it is fully in arc and range. Otherwise the unit scan runs, and a locked target that is only
    /// in the wider band stays the potential target.
    /// </summary>
    public static TargetFound FindTarget(Transform shooter, Unit unit, float orginRotateAngle, float rotateRange, AttackInfo info, Unit targetLocked) {
        var result = new TargetFound();

        Unit targetRet = null, targetAngleRet = null, targetPotentialRet = null, targetAnglePotentialRet = null;
        // Squared values avoid square roots. Example: fireDistance 10 gives allowed 100 and
        // considered 144, which is a radius of 12.
        float distanceAllowedSqrt = info.fireDistance * info.fireDistance;
        float distanceConsideredSqrt = distanceAllowedSqrt * 1.2f * 1.2f;
        // rotateRange is the full arc, so half is allowed on each side. Example: 90 gives 45
        // degrees, and the considered band gives 54.
        float rotateAngle = rotateRange / 2;
        float rotateAngleConsidered = rotateAngle * 1.2f;
        float myDir = VSUtils.DirToAngle(VSUtils.Up(shooter));

        if(targetLocked != null && targetLocked.isValid) {
            Vector3 relativePos = targetLocked.transform.position - shooter.position;
            float distance = relativePos.sqrMagnitude;
            float angle = VSUtils.CalAngle(relativePos, orginRotateAngle);
            float angleSelf = VSUtils.CalAngle(relativePos, myDir);
            bool angleIsIn = angle < rotateAngle;
            bool distanceIsIn = distance < distanceAllowedSqrt;
            bool angleIsConsidered = angle < rotateAngleConsidered;
            bool distanceIsConsidered = distance < distanceConsideredSqrt;

            if(angleIsIn && distanceIsIn) {
                result.target = targetLocked;
                return result;
            }
            else if(angleIsConsidered && distanceIsConsidered) {
                result.targetPotential = targetLocked;
            }
        }

        // Large starting values so that the first qualifying unit always replaces them.
        float minDistanceToWeapon = 1e+11f;
        float minAngleToWeapon = 999;
        float minDistanceToWeaponConsidered = minDistanceToWeapon;
        float minAngleToWeaponConsidered = 999;
        var unitList = UnitManager.allUnits;
        foreach (var u in unitList) {
            // friendly or self
            if (FactionTmp.IsFriend(u, unit)) continue;
            // dead
            if (u == null || !u.isValid) continue;
            // relative position, and there squal
            Vector3 relativePos = u.transform.position - shooter.position;
            float distance = relativePos.sqrMagnitude;
            // rotation part judgement
            float angle = VSUtils.CalAngle(relativePos, orginRotateAngle);
            float angleSelf = VSUtils.CalAngle(relativePos, myDir);

            bool angleIsIn = angle < rotateAngle;
            bool distanceIsIn = distance < distanceAllowedSqrt;
            bool angleIsConsidered = angle < rotateAngleConsidered;
            bool distanceIsConsidered = distance < distanceConsideredSqrt;
            // Inclusion is judged from orginRotateAngle, but the angle ranking uses angleSelf,
            // measured from the current facing; the nearest unit and the unit needing the least
            // turn are tracked separately.
            if (angleIsIn && distanceIsIn) {
                if (distance < minDistanceToWeapon) {
                    minDistanceToWeapon = distance;
                    targetRet = u;
                }

                if (angleSelf < minAngleToWeapon) {
                    minAngleToWeapon = angleSelf;
                    targetAngleRet = u;
                }
            }
            else if(angleIsConsidered && distanceIsConsidered) {
                if(distance < minDistanceToWeaponConsidered) {
                    minDistanceToWeaponConsidered = distance;
                    targetPotentialRet = u;
                }

                if (angleSelf < minAngleToWeaponConsidered) {
                    minAngleToWeaponConsidered = angleSelf;
                    targetAnglePotentialRet = u;
                }
            }
        }

        // When the nearest unit is also the one needing the least turn, no trade-off is needed.
        if (targetRet != null) {
            if (targetRet == targetAngleRet) {
                result.target = targetRet;
                return result;
            }

            var v = targetRet.transform.position - shooter.position;
            var myAngle = VSUtils.CalAngle(v, myDir);

            // Switches to the least-turn unit only when the nearest unit needs a turn larger than
            // both rotateRange/2 + minAngleToWeapon and 60 degrees. Example with rotateRange 90
            // and minAngle 10: a turn of 70 exceeds both 55 and 60, so the least-turn unit is
            // chosen; a turn of 58 does not exceed 60, so the nearest unit is kept.
            if (myAngle > rotateRange / 2 + minAngleToWeapon && myAngle > 60) {
                result.target = targetAngleRet;
            }
            else {
                result.target = targetRet;
            }
            return result;
        } else if(targetLocked != null && result.targetPotential != null) {
            return result;
        }

        // Otherwise the nearest unit in the wider band becomes the potential target.
        if(targetPotentialRet != null) {
            result.targetPotential = targetPotentialRet;
        }

        return result;
    }

    /// <summary>
    /// Out of range returns false. Otherwise the allowed half-arc is widened by the target's
    /// apparent angular radius. Example: boundRadius 1 at distance 10 adds atan(0.1), about 5.7
    /// degrees, so attackArc 20 accepts up to about 15.7 degrees off the facing.
    /// </summary>
    public static bool IsTargetInRange(Transform shooter, AttackInfo info, Unit target) {
        Vector3 relativePos = target.transform.position- shooter.position;
        if(relativePos.sqrMagnitude > info.fireDistance * info.fireDistance)
            return false;

        float angle = Vector3.Angle(VSUtils.Up(shooter), relativePos);
        float apporanceAngle = Mathf.Atan2(target.boundRadius, relativePos.magnitude) * Mathf.Rad2Deg;
        if (apporanceAngle + info.attackArc / 2 > Mathf.Abs(angle))
            return true;

        return false;
    }

    /// <summary>
    /// Same range and arc test as IsTargetInRange, applied to every non-friend unit; it returns
    /// true on the first match.
    /// </summary>
    public static bool HasTarget(Transform shooter, Unit unit, AttackInfo info) {
        foreach (var u in UnitManager.allUnits) {
            // friendly or self
            if (FactionTmp.IsFriend(unit, u)) continue;

            Vector3 relativePos = u.transform.position - shooter.position;
            if (relativePos.sqrMagnitude > info.fireDistance * info.fireDistance) continue;

            var rel = Vector3.Angle(VSUtils.Up(shooter), relativePos);
            float apporanceAngle = Mathf.Atan2(u.boundRadius, relativePos.magnitude) * Mathf.Rad2Deg;
            if (apporanceAngle + info.attackArc / 2 > Mathf.Abs(rel)) {
                return true;
            }
        }

        return false;
    }


    // this is for montana yahmato ...
    public static void FindTarget(Transform shooter,
        Unit unit, float attackDistance, 
        Unit targetLocked,
        out Unit target,
        out Unit targetRotateLeast,
        float angleRange = 5)
    {
        // Without a lock, target is the nearest non-friend within attackDistance and within
        // angleRange/2 of the facing; the default 5 gives plus or minus 2.5 degrees.
        // targetRotateLeast is the in-range unit at the smallest angle, inside the cone or not.
        // With a lock, only the locked unit is tested, against a fixed 5 degrees rather than
        // angleRange. Both outputs start as null and stay null when nothing is in range.
        target = null; targetRotateLeast = null;

        if (targetLocked == null) {
            Vector3 up = VSUtils.Up(shooter);
            float sqrtRange = attackDistance * attackDistance;
            float minSqrtDistance = 999999;
            float minAngle = 999;
            var unitList = UnitManager.allUnits;
            foreach (var u in unitList) {
                if (FactionTmp.IsFriend(unit, u)) continue;
                Vector3 l = u.transform.position - shooter.position;
                float sqrtDistance = l.sqrMagnitude;
                if (l.sqrMagnitude < sqrtRange) {
                    float angle = Mathf.Abs(Vector3.Angle(up, l));
                    if (angle < angleRange / 2 && minSqrtDistance > sqrtDistance) {
                        target = u;
                        minSqrtDistance = sqrtDistance;
                    }
                    if (angle < minAngle) {
                        targetRotateLeast = u;
                        minAngle = angle;
                    }
                }
            }

        }
        else {
            Vector3 up = VSUtils.Up(shooter);
            float sqrtRange = attackDistance * attackDistance;
            Vector3 l = targetLocked.transform.position - shooter.position;
            float angle = Mathf.Abs(Vector3.Angle(up, l));
            if (l.sqrMagnitude < sqrtRange) {
                if (angle < 5) {
                    target = targetLocked;
                }
                else {
                    targetRotateLeast = targetLocked;
                }
            }
        }
    }

    // used in virtual unit check
    public static Unit FindNearstTarget(
        Vector3 fromPos, 
        Unit unit,
        string unitNameKey,
        float distanceRange = 99999)
    {
        // Returns the closest non-friend within distanceRange whose unitName contains unitNameKey;
        // an empty key turns off the name filter. It returns null when no unit qualifies.
        Unit target = null;
        float sqrtRange = distanceRange * distanceRange;
        float minSqrtDistance = 999999;
        var unitList = UnitManager.allUnits;
        foreach(var u in unitList) {
            if (FactionTmp.IsFriend(unit, u)) continue;

            if (unitNameKey == string.Empty || u.unitName.Contains(unitNameKey)) {
                Vector3 relativePos = u.transform.position - fromPos;
                float sqrtDistance = relativePos.sqrMagnitude;
                if (relativePos.sqrMagnitude < sqrtRange) {
                    if(minSqrtDistance > sqrtDistance) {
                        target = u;
                        minSqrtDistance = sqrtDistance;
                    }
                }
            }
        }

        return target;
    }

    /// <summary>
    /// Lead aiming. Let x be the distance the target moves before impact and k the ratio
    /// bulletSpeed/enemySpeed. The law of cosines in the triangle gun, target, impact gives
    /// (1-k²)x² - 2·d·cos(angle)·x + d² = 0. Here t is that distance x along the move direction,
    /// not a time.
    /// </summary>
    public static Vector3 ShootPointHit(Transform gun, Unit target, float bulletSpeed) {
        Vector3 shootPoint = target.transform.position;
        // 目标站着不动，就没有计算了
        if (!target.mainFrame.inMoving) return shootPoint;

        Vector3 enemyRelativeMe = gun.position - target.transform.position; enemyRelativeMe.z = 0;
        Vector3 enemyMoveDir = target.velocity; enemyMoveDir.Normalize();
        float angle = Vector3.Angle(enemyRelativeMe, enemyMoveDir);
        float distance = enemyRelativeMe.magnitude;
        float enemySpeed = target.speed;

        float A = 1 - Mathf.Pow(bulletSpeed / enemySpeed, 2);
        float B = -2 * distance * Mathf.Cos(angle * Mathf.Deg2Rad);
        float C = distance * distance;

        // A negative discriminant means the bullet cannot catch the target, so the current
        // position is returned. Example: d 10, angle 90, k 2 gives A -3, B 0, delta 1200 and t
        // about 5.77; the bullet then travels 11.55, which equals sqrt(100 + 33.3).
        float delta = B * B - 4 * A * C;
        if (delta >= 0) {
            float t = (-B - Mathf.Sqrt(delta)) / (2 * A);
            shootPoint = target.transform.position + enemyMoveDir * t;
        }
        return shootPoint;
    }

}
