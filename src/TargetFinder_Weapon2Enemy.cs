using UnityEngine;

/// <summary>
/// Target search of one part weapon inside its slot's arc (AttackUtils.FindTarget). The found
/// target's radius and the aim tolerance are kept for AttackUtils.RotateToTarget.
/// </summary>
public class TargetFinder_Weapon2Enemy
{
	Unit _target;

	public Unit curTarget
	{
		get { return _target; }
	}

	public float targetRadius
	{
		get { return _target == null ? 0f : _target.boundRadius; }
	}

	public float targetAngleDiff
	{
		get { return TargetFinder_Unit2Enemy.defaultAngleDiff; }
	}

	/// <summary>
	/// Searches with the unit's locked target first; returns the unit to aim at, or null.
	/// </summary>
	public Unit Set(Unit self, Transform shooter, AttackInfo info, float slotRotate, float slotRotateRange, Unit targetLocked)
	{
		_target = null;
		if (info == null)
		{
			return null;
		}
		_target = AttackUtils.FindTarget(shooter, self, slotRotate, slotRotateRange, info, targetLocked).target;
		return _target;
	}

	public Unit Find(Unit self, Transform shooter, AttackInfo info, float slotRotate, float slotRotateRange)
	{
		return Set(self, shooter, info, slotRotate, slotRotateRange, null);
	}
}
