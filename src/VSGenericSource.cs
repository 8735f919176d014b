/*
 * Describes one entry shown in the generic info UI: a unit, turret, base or base skill, with its
 * level, star and faction. A source either builds its own pair of units (Prepare, PrepareNoLevel)
 * or borrows the cached pair from VSGenericPlayerFleet (PrepareFromPlayerFleet, the Copy methods).
 * Fleet sources read level and star live from VSWorldData. They also hold a fleet index, so the UI
 * can step to the previous or next entry, and onRebuild keeps that index current when the fleet
 * grows.
 */
using UnityEngine;

public class VSGenericSource : MonoBehaviour
{
	[HideInInspector]
	public GenericType type;

	[HideInInspector]
	public bool isFromPlayerFleet;
	[HideInInspector]
	public bool isFromResearch;
	// if noLevel is true, drop _level
	[HideInInspector]
	public bool noLevel;

	// non fleet specifi
	[HideInInspector]
	public int _level;
	[HideInInspector]
	public int _star;

	// specific
	[HideInInspector]
	public string skillName;
	[HideInInspector]
	public int faction;
	// specific
	[HideInInspector]
	public string unitName;
	/// <summary>
	/// Position in the VSGenericPlayerFleet list for this type: -1 when the source is not from the
	/// fleet or its name is not found, and 0 for the base.
	/// </summary>
	private int _fleetIdx;
	/// <summary>
	/// _unit is built at the source's level and _unitBasic at level 1; for fleet sources, both are
	/// the shared cached objects.
	/// </summary>
	private Unit _unit;
	private Unit _unitBasic;

	/// <summary>
	/// Stays Super unless a unit definition sets it; among fleet sources, only units look it up, so
	/// fleet turrets and bases keep Super.
	/// </summary>
	private DefenceType _unitType;

	public Unit unit
	{
		get
		{
			// Base skills have no unit, so both unit getters return null for them, whatever the
			// fields hold.
			if( type == GenericType.BaseSkill )
			{
				return null;
			}

			return _unit;
		}
	}

	public Unit unitBasic
	{
		get
		{
			if( type == GenericType.BaseSkill )
			{
				return null;
			}

			return _unitBasic;
		}
	}

	public string genericName
	{
		get
		{
			// Base skills are named by skillName, and every other type by unitName.
			switch (type)
			{
			case GenericType.Unit:
			case GenericType.Turret:
			case GenericType.Base:
				return unitName;
			case GenericType.BaseSkill:
				return skillName;
			default:
				return unitName;
			}
		}
	}

	public DefenceType unitType
	{
		get
		{
			return _unitType;
		}
	}
	
	public string unitTypeStr
	{
		get
		{
			return _unitType.ToString();
		}
	}

	public string levelWithAdd
	{
		get
		{
			// Fleet sources append any level bonus as a green rich-text tag: a Part at level 5
			// with levelAdd 2 gives "5<color=#00ff00ff>(+2)</color>", and with no bonus just "5".
			// Bases read the level-1 copy's Part; base skills combine the base level with the
			// driver's bonus.
			if( isFromPlayerFleet )
			{
				switch (type)
				{
				case GenericType.Unit:
				case GenericType.Turret:
					Part part = _unit.GetComponent<Part>();
					return part.level + (part.levelAdd>0?string.Format("<color=#00ff00ff>(+{0})</color>",part.levelAdd):string.Empty);
				case GenericType.Base:
					part = _unitBasic.GetComponent<Part>();
					return part.level + (part.levelAdd>0?string.Format("<color=#00ff00ff>(+{0})</color>",part.levelAdd):string.Empty);
				case GenericType.BaseSkill:
					int levelUpAdd = VSWorldData.driver.GetLevelUpAddForBaseSkill( genericName );
					return VSWorldData.fleet.baseInfo.level.ToString() + (levelUpAdd>0?string.Format("<color=#00ff00ff>(+{0})</color>",levelUpAdd):string.Empty);
				default:
					return string.Empty;
				}
			}
			else
			{
				// Non-fleet sources show the stored level with no bonus.
				return _level.ToString();
			}
		}
	}

	public int level
	{
		get
		{
			// Fleet levels come from the fleet data, not from the cached units: units are looked
			// up by name, and everything else uses the base. star below follows the same pattern.
			if( isFromPlayerFleet )
			{
				switch (type)
				{
				case GenericType.Unit:
					return VSWorldData.fleet.GetUnitInfo( unitName ).level;
				case GenericType.BaseSkill:
				case GenericType.Turret:
				case GenericType.Base:
					return VSWorldData.fleet.baseInfo.level;
				default:
					return 0;
				}
			}
			else
			{
				return _level;
			}
		}
	}

	public int star
	{
		get
		{
			if( isFromPlayerFleet )
			{
				switch (type)
				{
				case GenericType.Unit:
					return VSWorldData.fleet.GetUnitInfo( unitName ).star;
				case GenericType.BaseSkill:
				case GenericType.Turret:
				case GenericType.Base:
					return VSWorldData.fleet.baseInfo.star;
				default:
					return 0;
				}
			}
			else
			{
				return _star;
			}
		}
	}
	
	/// <summary>
	/// Compares type first, then the name that identifies that type. Level, star, faction and fleet
	/// origin are ignored, and types other than the four handled here never compare equal.
	/// </summary>
	public static bool operator == (VSGenericSource x ,VSGenericSource y)
	{
		if( x.type != y.type )
		{
			return false;
		}

		if( x.type == GenericType.Unit )
		{
			return x.unitName == y.unitName;
		}
		else if( x.type == GenericType.Base )
		{
			return x.unitName == y.unitName;
		}
		else if( x.type == GenericType.Turret )
		{
			return x.unitName == y.unitName;
		}
		else if( x.type == GenericType.BaseSkill )
		{
			return x.skillName == y.skillName;
		}
		return false;
	}
	
	
	public static bool operator != (VSGenericSource x ,VSGenericSource y)
	{
		if( x.type != y.type )
		{
			return true;
		}

		if( x.type == GenericType.Unit )
		{
			return x.unitName != y.unitName;
		}
		else if( x.type == GenericType.Base )
		{
			return x.unitName != y.unitName;
		}
		else if( x.type == GenericType.Turret )
		{
			return x.unitName != y.unitName;
		}
		else if( x.type == GenericType.BaseSkill )
		{
			return x.skillName != y.skillName;
		}
		return true;
	}

	void Awake()
	{
		// VSGenericPlayerFleet.Init and Clear reset onRebuild to null, so only sources woken after
		// the last Init or Clear receive index updates.
		VSGenericPlayerFleet.onRebuild += OnPlayerFleetRebuild;
	}

	/// <summary>
	/// Destroys whatever units the source references. After PrepareFromPlayerFleet or a Copy
	/// method, these are the shared VSGenericPlayerFleet objects rather than units this source
	/// built. For base skills the first check is skipped because unit returns null. The fields keep
	/// their references afterwards.
	/// </summary>
	public void ClearUnit()
	{
		if( unit != null )
		{
			Object.DestroyObject( unit.gameObject );
		}

		if( _unitBasic != null )
		{
			Object.DestroyObject( unitBasic.gameObject );
		}
	}

	// make a world level specific source , level c is [1,1]
	public void Prepare( GenericType type , string name , int faction , int level , int star )
	{
		// isFromPlayerFleet must be false, and _level and _star set, before _Prepare runs, because
		// its reads of level and star then return these stored values.
		noLevel = false;
		isFromPlayerFleet = false;
		isFromResearch = true;

		this.type = type;
		this.faction = faction;
		_level = level;
		_star = star;

		_fleetIdx = -1;

		_Prepare( type , name , faction );
	}

	// make a no level specific source , level c is [1,3]
	public void PrepareNoLevel( GenericType type , string name , int faction )
	{
		// Unlike Prepare, this leaves isFromResearch as it was, and builds the units at level 1
		// with no stars.
		noLevel = true;
		isFromPlayerFleet = false;

		this.type = type;
		this.faction = faction;

		_level = 1;
		_star = 0;

		_fleetIdx = -1;

		_Prepare( type , name , faction );
	}

	public void CopyToResearch( VSGenericSource o )
	{
		// Copies identity and unit references from o but resets level and star to 0; since this
		// copy is not from the fleet, level and star then read 0.
		isFromPlayerFleet = false;
		isFromResearch = true;
		noLevel = false;
		_level = 0;
		_star = 0;

		type = o.type;
		unitName = o.unitName;
		skillName = o.skillName;
		_fleetIdx = o._fleetIdx;
		_unit = o._unit;
		_unitBasic = o._unitBasic;
		faction = o.faction;
		_unitType = o._unitType;
	}
	
	public void CopyToPlayerFleet( VSGenericSource o  )
	{
		// Same copy, but marks the source as from the fleet, so level and star are read live from
		// VSWorldData; isFromResearch keeps its value.
		isFromPlayerFleet = true;
		noLevel = false;
		_level = 0;
		_star = 0;

		type = o.type;
		unitName = o.unitName;
		skillName = o.skillName;
		_fleetIdx = o._fleetIdx;
		_unit = o._unit;
		_unitBasic = o._unitBasic;
		faction = o.faction;
		_unitType = o._unitType;
	}

	// make a player specific source , level c is [1,3]
	public void PrepareFromPlayerFleet( GenericType type , string name )
	{
		noLevel = false;
		isFromPlayerFleet = true;
		_level = 0;
		_star = 0;

		// These defaults remain when a unit or turret name is not found: no units, an empty
		// unitName and index -1.
		_unitType = DefenceType.Super;

		this.type = type;
		faction = 1;
		
		_unit = null;
		_unitBasic = null;
		unitName = string.Empty;

		if( type == GenericType.Unit )
		{
			// Looks the unit up by name in the cached fleet and takes both copies at the same
			// index.
			_fleetIdx = VSGenericPlayerFleet.units.FindIndex((u)=>
			{
				return u.unitName == name;
			});
	
			if( _fleetIdx >= 0 )
			{
				_unit = VSGenericPlayerFleet.units[_fleetIdx];
				_unitBasic = VSGenericPlayerFleet.basicUnits[_fleetIdx];
				unitName = name;
				skillName = string.Empty;
	
				_unitType = SimpleUnitDefine.GetDefenceType( SimpleUnitDefine.GetUnitDoc(_unit.unitName) );
			}
		}
		else if( type == GenericType.Base )
		{
			// The base is a single entry at index 0, and HasNext and HasPrev never move from it.
			_fleetIdx = 0;
			_unit = VSGenericPlayerFleet.unitBase;
			_unitBasic = VSGenericPlayerFleet.basicUnitBase;
			unitName = name;
			skillName = string.Empty;
		}
		else if( type == GenericType.Turret )
		{
			_fleetIdx = VSGenericPlayerFleet.turrets.FindIndex((u)=>
			{
				return u.unitName == name;
			});
			
			if( _fleetIdx >= 0 )
			{
				_unit = VSGenericPlayerFleet.turrets[_fleetIdx];
				_unitBasic = VSGenericPlayerFleet.basicTurrets[_fleetIdx];
				unitName = name;
				skillName = string.Empty;	
			}
		}
		else if( type == GenericType.BaseSkill )
		{
			// Base skills store only the name and index; they have no units.
			_fleetIdx = VSGenericPlayerFleet.skills.FindIndex((u)=>
			{
				return u == name;
			});
			
			unitName = string.Empty;
			skillName = name;	
		}
	}

	public bool IsInUsePlayerFleet()
	{
		if( type == GenericType.Unit )
		{
			// In-use state comes from fleet data: units use the fleet's own check, the turret and
			// the skill compare against the single selected name, and the base always counts as in
			// use.
			return VSWorldData.fleet.IsInUse( unitName );
		}
		else if( type == GenericType.Base )
		{
			return true;
		}
		else if( type == GenericType.Turret )
		{
			return VSWorldData.fleet.turretInUse == unitName;
		}
		else if( type == GenericType.BaseSkill )
		{
			return VSWorldData.fleet.skillInUse == skillName;
		}

		return false;
	}

	public bool HasNext()
	{
		// Stepping works only for fleet sources of type Unit, Turret or BaseSkill; every other
		// case returns false.
		if ( !isFromPlayerFleet )
		{
			return false;
		}

		if( type == GenericType.Unit )
		{
			// With _fleetIdx at -1 and 3 units, 0 < 3 holds, so HasNext is true and MoveNext goes
			// to entry 0, while HasPrev stays false.
			return (_fleetIdx+1) < VSGenericPlayerFleet.units.Count;
		}
		else if( type == GenericType.Turret )
		{
			return (_fleetIdx+1) < VSGenericPlayerFleet.turrets.Count;
		}
		else if( type == GenericType.BaseSkill )
		{
			return (_fleetIdx+1) < VSGenericPlayerFleet.skills.Count;
		}

		return false;
	}

	public bool HasPrev()
	{
		if ( !isFromPlayerFleet )
		{
			return false;
		}

		if( type == GenericType.Unit )
		{
			return (_fleetIdx-1) >= 0;
		}
		else if( type == GenericType.Turret )
		{
			return (_fleetIdx-1) >= 0;
		}
		else if( type == GenericType.BaseSkill )
		{
			return (_fleetIdx-1) >= 0;
		}

		return false;
	}

	public void MoveNext()
	{
		if ( !HasNext() )
		{
			return ;
		}

		// Advances the index first, then reloads the references and names from the cached lists at
		// that index, so the source walks the fleet in list order.
		_fleetIdx += 1;

		if( type == GenericType.Unit )
		{
			_unit = VSGenericPlayerFleet.units[_fleetIdx];
			_unitBasic = VSGenericPlayerFleet.basicUnits[_fleetIdx];
			unitName = _unit.unitName;
			skillName = string.Empty;

			_unitType = SimpleUnitDefine.GetDefenceType( SimpleUnitDefine.GetUnitDoc(_unit.unitName) );
		}
		else if( type == GenericType.Turret )
		{
			_unit = VSGenericPlayerFleet.turrets[_fleetIdx];
			_unitBasic = VSGenericPlayerFleet.basicTurrets[_fleetIdx];
			unitName = _unit.unitName;
			skillName = string.Empty;
		}
		else if( type == GenericType.BaseSkill )
		{
			unitName = string.Empty;
			skillName = VSGenericPlayerFleet.skills[_fleetIdx];
		}
	}

	public void MovePrev()
	{
		if ( !HasPrev() )
		{
			return ;
		}
		
		_fleetIdx -= 1;
		
		if( type == GenericType.Unit )
		{
			_unit = VSGenericPlayerFleet.units[_fleetIdx];
			_unitBasic = VSGenericPlayerFleet.basicUnits[_fleetIdx];
			unitName = _unit.unitName;
			skillName = string.Empty;

			_unitType = SimpleUnitDefine.GetDefenceType( SimpleUnitDefine.GetUnitDoc(_unit.unitName) );
		}
		else if( type == GenericType.Turret )
		{
			_unit = VSGenericPlayerFleet.turrets[_fleetIdx];
			_unitBasic = VSGenericPlayerFleet.basicTurrets[_fleetIdx];
			unitName = _unit.unitName;
			skillName = string.Empty;
		}
		else if( type == GenericType.BaseSkill )
		{
			unitName = string.Empty;
			skillName = VSGenericPlayerFleet.skills[_fleetIdx];
		}
	}

	private void _Prepare( GenericType type , string name , int faction )
	{
		skillName = string.Empty;
		unitName = string.Empty;

		_unit = null;
		_unitBasic = null;

		_unitType = DefenceType.Super;

		if( type == GenericType.BaseSkill )
		{
			skillName = name;
		}
		else
		{
			unitName = name;
			
			// the [unitName,level,star] created unit
			_unit = UnitManager.CreateSimpleUnitNoReg( true , name , level , star , faction );
			// Both units are disabled, set to layer 0, and parked at a fixed distant position
			// facing world up; only _unit passes true as the first argument.
			_unit.gameObject.layer = 0;
			_unit.gameObject.SetActive(false);
			_unit.transform.position = new Vector3(9999,99999,0);
			_unit.transform.up = Vector3.up;
			
			// the [unitName,1,star] created unit
			_unitBasic = UnitManager.CreateSimpleUnitNoReg( false , name , 1 ,  star , faction );
			_unitBasic.gameObject.layer = 0;
			_unitBasic.gameObject.SetActive(false);
			_unitBasic.transform.position = new Vector3(9999,99999,0);
			_unitBasic.transform.up = Vector3.up;

			_unitType = SimpleUnitDefine.GetDefenceType( SimpleUnitDefine.GetUnitDoc(_unit.unitName) );
		}
	}

	private void OnPlayerFleetRebuild()
	{
		// Inserts during a rebuild shift indexes, so this finds the source's index again by name.
		// Only the index changes; the unit references stay as they were, and bases are skipped
		// because they stay at 0.
		if( isFromPlayerFleet )
		{
			if( type == GenericType.Unit )
			{
				_fleetIdx = VSGenericPlayerFleet.units.FindIndex((u)=>
				{
					return u.unitName == unitName;
				});
			}
			else if( type == GenericType.BaseSkill )
			{
				_fleetIdx = VSGenericPlayerFleet.skills.FindIndex((u)=>
				{
					return u == skillName;
				});
			}
			else if( type == GenericType.Turret )
			{
				_fleetIdx = VSGenericPlayerFleet.turrets.FindIndex((u)=>
				{
					return u.unitName == unitName;
				});
			}
		}
	}

	public int GetBlueprintCount()
	{
		// Blueprint counts come from the research items keyed by name; bases and any other types
		// return -1.
		if( type == GenericType.BaseSkill )
		{
			return VSWorldData.reserach.researchItems[skillName].blueprintCount;
		}
		else if( type == GenericType.Unit || type == GenericType.Turret )
		{
			return VSWorldData.reserach.researchItems[unitName].blueprintCount;
		}
		return -1;
	}
}
