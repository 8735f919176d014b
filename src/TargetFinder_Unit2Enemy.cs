using UnityEngine;

/// <summary>
/// The unit-level target of a main frame: its move style sets the unit's aim target here each
/// update, and the main frame and simple-unit weapons turn toward it. A target that is no longer
/// valid reads as none.
/// </summary>
public class TargetFinder_Unit2Enemy
{
	/// <summary>
	/// Aim tolerance in degrees used when the target has no bound radius.
	/// </summary>
	public const float defaultAngleDiff = 5f;

	Unit _target;

	public Unit curTarget
	{
		get
		{
			if (_target == null || !_target.isValid)
			{
				return null;
			}
			return _target;
		}
	}

	/// <summary>
	/// Radius of the circle the aim ray must cross: the target's bound radius.
	/// </summary>
	public float targetRadius
	{
		get { return curTarget == null ? 0f : curTarget.boundRadius; }
	}

	public float targetAngleDiff
	{
		get { return defaultAngleDiff; }
	}

	public void Set(Unit target)
	{
		_target = target;
	}
}
