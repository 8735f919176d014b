/*
 * Records what a raycast or collision struck: the contact point and normal, whether a shield, unit
 * or part was hit, and the unit that owns it. The From factories accept any Shield, Unit or Part
 * tag, while the IsTarget variants also require the hit to belong to a given unit. PickAppointed
 * walks ray hits until one matches. Validity rests on ownUnit: the true, false and ! operators let
 * a TargetPick be tested directly in if statements, and Check clears the references once that unit
 * is no longer valid.
 */
using UnityEngine;

public struct TargetPick
{
	public Vector3 point;
	public Vector3 normal;
	/// <summary>
	/// The factories set just one of shield, unit and part and leave the others null.
	/// </summary>
	public Shield shield;
	public Unit unit;
	public Part part;
	/// <summary>
	/// Default value with no owner, so it tests false.
	/// </summary>
	public static TargetPick none;
	/// <summary>
	/// Holds the raycast results of PickAppointed_IgnoreShield, overwritten on each call.
	/// </summary>
	public static RaycastHit2D[] hits;

  public Unit ownUnit { get; private set; }
    public Unit GetOwnUnit()
	{
		return this.ownUnit;
	}

	/// <summary>
	/// Redirects a unit or part hit to the owning unit's shield when that shield exists and IsWork,
	/// clearing the original reference while keeping point and normal. Returns whether it
	/// redirected.
	/// </summary>
	public bool ToShield()
	{
		if (this.unit != null && this.unit.shield != null && this.unit.shield.IsWork())
		{
			this.shield = this.unit.shield;
			this.unit = null;
			return true;
		}
		if (this.part != null && this.part.unit.shield != null && this.part.unit.shield.IsWork())
		{
			this.shield = this.part.unit.shield;
			this.part = null;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Each factory calls this right after setting ownUnit.
	/// </summary>
	public void Check()
	{
		if (this.ownUnit == null || !this.ownUnit.isValid)
		{
			this.ownUnit = null;
			this.shield = null;
			this.part = null;
			this.unit = null;
		}
	}

	/// <summary>
	/// The true and false operators let 'if (pick)' compile, as used in PickAppointed.
	/// </summary>
	public static bool operator true(TargetPick p)
	{
		return !p.isNone();
	}

	public static bool operator false(TargetPick p)
	{
		return p.isNone();
	}

	public static bool operator !(TargetPick p)
	{
		return p.isNone();
	}

	public bool isNone()
	{
		return this.ownUnit == null || !this.ownUnit.isValid;
	}

	/// <summary>
	/// Checks isAlive rather than isValid, so it can disagree with isNone.
	/// </summary>
	public bool isUnitAlive
	{
		get
		{
			return this.ownUnit != null && this.ownUnit.isAlive;
		}
	}

	/// <summary>
	/// Classifies the hit by collider tag, and any other tag gives a pick that tests false. The
	/// shield case takes its owner from Shield.unit and the part case from Part.unit.
	/// </summary>
	public static TargetPick From(ref RaycastHit2D hit)
	{
		TargetPick result = new TargetPick();
		if (hit.collider.tag == "Shield")
		{
			Shield hitShield = hit.collider.GetComponent<Shield>();
			result.shield = hitShield;
			result.point = hit.point;
			result.normal = hit.normal;
			result.ownUnit = result.shield.unit;
			result.Check();
			return result;
		}
		if (hit.collider.tag == "Unit")
		{
			Unit hitUnit = hit.collider.GetComponent<Unit>();
			result.unit = hitUnit;
			result.point = hit.point;
			result.normal = hit.normal;
			result.ownUnit = hitUnit;
			result.Check();
			return result;
		}
		if (hit.collider.tag == "Part")
		{
			Part hitPart = hit.collider.GetComponent<Part>();
			result.part = hitPart;
			result.point = hit.point;
			result.normal = hit.normal;
			result.ownUnit = hitPart.unit;
			result.Check();
			return result;
		}
		result.ownUnit = null;
		return result;
	}

	/// <summary>
	/// Uses the same classification for a collision, taking the first contact's point and normal.
	/// </summary>
	public static TargetPick From(Collision2D coll)
	{
		TargetPick result = new TargetPick();
		if (coll.collider.tag == "Shield")
		{
			Shield hitShield = coll.collider.GetComponent<Shield>();
			result.shield = hitShield;
			result.point = coll.contacts[0].point;
			result.normal = coll.contacts[0].normal;
			result.ownUnit = result.shield.unit;
			result.Check();
			return result;
		}
		if (coll.collider.tag == "Unit")
		{
			Unit hitUnit = coll.collider.GetComponent<Unit>();
			result.unit = hitUnit;
			result.point = coll.contacts[0].point;
			result.normal = coll.contacts[0].normal;
			result.ownUnit = hitUnit;
			result.Check();
			return result;
		}
		if (coll.collider.tag == "Part")
		{
			Part hitPart = coll.collider.GetComponent<Part>();
			result.part = hitPart;
			result.point = coll.contacts[0].point;
			result.normal = coll.contacts[0].normal;
			result.ownUnit = hitPart.unit;
			result.Check();
			return result;
		}
		result.ownUnit = null;
		return result;
	}

    /// <summary>
    /// Works like From, but any hit on something other than target itself, its shield or one of its
    /// parts returns none.
    /// </summary>
    public static TargetPick IsTarget(Unit target, ref RaycastHit2D hit)
    {
        TargetPick result = new TargetPick();
        if (hit.collider.tag == "Shield")
        {
            Shield hitShield = hit.collider.GetComponent<Shield>();
            if (target.shield != hitShield)
            {
                return none;
            }
            result.shield = hitShield;
            result.point = hit.point;
            result.normal = hit.normal;
            result.ownUnit = result.shield.unit;
            result.Check();
            return result;
        }
        if (hit.collider.tag == "Unit")
        {
            Unit hitUnit = hit.collider.GetComponent<Unit>();
            if (hitUnit != target)
            {
                return none;
            }
            result.unit = hitUnit;
            result.point = hit.point;
            result.normal = hit.normal;
            result.ownUnit = hitUnit;
            result.Check();
            return result;
        }
        if (hit.collider.tag == "Part")
        {
            Part hitPart = hit.collider.GetComponent<Part>();
            if (hitPart.unit != target)
            {
                return none;
            }
            result.part = hitPart;
            result.point = hit.point;
            result.normal = hit.normal;
            result.ownUnit = hitPart.unit;
            result.Check();
            return result;
        }
        return none;
    }

	/// <summary>
	/// A stricter IsTarget: shield hits are always rejected, and only SimpleUnit parts of target
	/// count.
	/// </summary>
	public static TargetPick IsTarget_OnlyMain(Unit target, ref RaycastHit2D hit)
	{
		TargetPick result = new TargetPick();
		if (hit.collider.tag == "Unit")
		{
			Unit hitUnit = hit.collider.GetComponent<Unit>();
			if (hitUnit != target)
			{
				return none;
			}
			result.unit = hitUnit;
			result.point = hit.point;
			result.normal = hit.normal;
			result.ownUnit = hitUnit;
			result.Check();
			return result;
		}
		if (hit.collider.tag == "Part")
		{
			Part hitPart = hit.collider.GetComponent<Part>();
			if (hitPart.unit != target || hitPart.partType != PartType.SimpleUnit)
			{
				return none;
			}
			result.part = hitPart;
			result.point = hit.point;
			result.normal = hit.normal;
			result.ownUnit = hitPart.unit;
			result.Check();
			return result;
		}
		return none;
	}
	
	public static TargetPick PickAppointed(Unit target, Vector3 fromPos, Vector3 dir, float length)
	{
		// RaycastAll returns hits nearest first, using the mask for the target's layer, so the
		// first match is the closest hit on target; if nothing matches the result is none.
		RaycastHit2D[] rayHits = Physics2D.RaycastAll(fromPos, dir, length, LayerManager.GetLayer(target).unitMask);
		TargetPick targetPick = none;
		for (int i = 0; i < rayHits.Length; i++)
		{
			targetPick = TargetPick.IsTarget(target, ref rayHits[i]);
			if (targetPick)
			{
				break;
			}
		}
		return targetPick;
	}

	/// <summary>
	/// Runs the same search through IsTarget_OnlyMain, so hits on the target's shield and on its
	/// non-SimpleUnit parts are skipped.
	/// </summary>
	public static TargetPick PickAppointed_IgnoreShield(Unit target, Vector3 fromPos, Vector3 dir, float length)
	{
		hits = Physics2D.RaycastAll(fromPos, dir, length, LayerManager.GetLayer(target).unitMask);
		TargetPick targetPick = none;
		for (int i = 0; i < hits.Length; i++)
		{
			targetPick = TargetPick.IsTarget_OnlyMain(target, ref hits[i]);
			if (targetPick)
			{
				break;
			}
		}
		return targetPick;
	}
}
