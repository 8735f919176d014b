/*
 * Keeps static unit objects that mirror the player's fleet data in VSWorldData, so that
 * VSGenericSource can read stats from built units. Each unit and turret is held twice, in parallel
 * lists at the same index: one copy at its real level and one at level 1. The base is held twice
 * in the same way. Init builds everything from scratch. Rebuild inserts entries the data has
 * gained and then notifies onRebuild listeners. Recalc and BaseLevelUp refresh the real-level
 * copies.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Signature of the callbacks run at the end of Rebuild.
/// </summary>
public delegate void PlayerFleetRebuild();

class VSGenericPlayerFleet
{
	/// <summary>
	/// units and basicUnits stay index-aligned, as do turrets and basicTurrets: entry i of each
	/// pair has the same unit name, and VSGenericSource reads both lists with one index.
	/// </summary>
	public static List<Unit> units = new List<Unit>();
	public static List<Unit> basicUnits = new List<Unit>();
	public static List<Unit> turrets = new List<Unit>();
	public static List<Unit> basicTurrets = new List<Unit>();
	public static List<string> skills = new List<string>();

	public static Unit unitBase;
	public static Unit basicUnitBase;

	public static PlayerFleetRebuild onRebuild = null;

	/// <summary>
	/// Only grows the cache, and scans a list only when the fleet data has more entries than it. At
	/// each index past the end, or whose name differs, a real-level and a level-1 copy are inserted
	/// there, shifting later entries. Example: cached units [A, C], data [A, B, C]; at i = 1, B
	/// differs from C, so B is inserted, giving [A, B, C], and i = 2 then matches.
	/// </summary>
	public static void Rebuild()
	{
		// With no units cached, nothing is rebuilt, not even turrets or skills, and no listeners
		// are called.
		if( units == null || units.Count == 0 )
		{
			return;
		}
		int level = 1;

		if( VSWorldData.fleet.unitInfos.Count > units.Count )
		{
			for (int i = 0; i < VSWorldData.fleet.unitInfos.Count; i++)
			{
				// A new entry past the end of units has no counterpart to compare names with, so it
				// is forced to be rebuilt.
				bool needRebuild = (i >= units.Count);

				if( needRebuild || VSWorldData.fleet.unitInfos[i].name != units[i].unitName )
				{
					// rebuild this
					VSPlayerUnitInfo unitInfo = VSWorldData.fleet.unitInfos[i];
					SimpleUnit u1 = UnitManager.CreateSimpleUnitNoReg( true , unitInfo.name , unitInfo.level , unitInfo.star , level );
					u1.transform.position = new Vector3(9999,99999,0);
					u1.transform.up = Vector3.up;

					SimpleUnit u2 = UnitManager.CreateSimpleUnitNoReg( true , unitInfo.name , 1 , unitInfo.star , level );
					u2.transform.position = new Vector3(9999,99999,0);
					u2.transform.up = Vector3.up;

					units.Insert( i , u1 );
					basicUnits.Insert( i , u2 );
				}
			}
		}

		if( VSWorldData.fleet.turretInfos.Count > turrets.Count )
		{
			for (int i = 0; i < VSWorldData.fleet.turretInfos.Count; i++)
			{
				bool needRebuild = (i >= turrets.Count);

				if( needRebuild || VSWorldData.fleet.turretInfos[i].name != turrets[i].unitName )
				{
					// rebuild this

					string name = VSWorldData.fleet.turretInfos[i].name;
					// Turrets take the base's level and star, as they do in Init.
					SimpleUnit u1 = UnitManager.CreateSimpleUnitNoReg( true, name , VSWorldData.fleet.baseInfo.level , VSWorldData.fleet.baseInfo.star , level );
					u1.transform.position = new Vector3(9999,99999,0);
					u1.transform.up = Vector3.up;

					SimpleUnit u2 = UnitManager.CreateSimpleUnitNoReg( true, name , 1 , VSWorldData.fleet.baseInfo.star , level );
					u2.transform.position = new Vector3(9999,99999,0);
					u2.transform.up = Vector3.up;

					turrets.Insert( i , u1 );
					basicTurrets.Insert( i , u2 );
				}
			}
		}

		if( VSWorldData.fleet.skillInfos.Count > skills.Count )
		{
			for (int i = 0; i < VSWorldData.fleet.skillInfos.Count; i++)
			{
				bool needRebuild = (i >= skills.Count);

				if( needRebuild || VSWorldData.fleet.skillInfos[i].name != skills[i] )
				{
					// rebuild this
					skills.Insert( i , VSWorldData.fleet.skillInfos[i].name );
				}
			}
		}

		// Listeners run after every pass that gets past the early return, whether or not anything
		// was inserted.
		if (onRebuild != null)
		{
			onRebuild();
		}
	}

	/// <summary>
	/// Drops all cached references and every onRebuild listener; the unit objects themselves are
	/// not destroyed here.
	/// </summary>
	public static void Clear()
	{
		units.Clear();
		basicUnits.Clear();
		turrets.Clear();
		basicTurrets.Clear();
		skills.Clear();

		unitBase = null;
		basicUnitBase = null;

		onRebuild = null;
	}


	public static void Init()
	{
		units.Clear();
		basicUnits.Clear();
		turrets.Clear();
		basicTurrets.Clear();
		skills.Clear();

		unitBase = null;
		basicUnitBase = null;

		// This also removes listeners that VSGenericSource.Awake added before this call.
		onRebuild = null;

		int level = 1;

		unitBase = UnitManager.CreateSimpleUnitNoReg( true , VSWorldData.fleet.baseInfo.unitName , VSWorldData.fleet.baseInfo.level , VSWorldData.fleet.baseInfo.star , level ).GetComponent<Unit>();
		unitBase.transform.position = new Vector3(9999,99999,0);
		unitBase.transform.up = Vector3.up;

		basicUnitBase = UnitManager.CreateSimpleUnitNoReg( true , VSWorldData.fleet.baseInfo.unitName , 1 , VSWorldData.fleet.baseInfo.star , level ).GetComponent<Unit>();
		basicUnitBase.transform.position = new Vector3(9999,99999,0);
		basicUnitBase.transform.up = Vector3.up;

		foreach (var info in VSWorldData.fleet.unitInfos)
		{
			SimpleUnit u1 = UnitManager.CreateSimpleUnitNoReg( true , info.name , info.level , info.star , level );
			u1.transform.position = new Vector3(9999,99999,0);
			u1.transform.up = Vector3.up;

			units.Add(u1);

			SimpleUnit u2 = UnitManager.CreateSimpleUnitNoReg( true , info.name , 1 , info.star , level );
			u2.transform.position = new Vector3(9999,99999,0);
			u2.transform.up = Vector3.up;

			basicUnits.Add(u2);
		}

		foreach (var info in VSWorldData.fleet.turretInfos)
		{
			string name = info.name;

			SimpleUnit u1 = UnitManager.CreateSimpleUnitNoReg( true , name , VSWorldData.fleet.baseInfo.level , VSWorldData.fleet.baseInfo.star , level );
			u1.transform.position = new Vector3(9999,99999,0);
			u1.transform.up = Vector3.up;

			turrets.Add(u1);

			SimpleUnit u2 = UnitManager.CreateSimpleUnitNoReg( true , name , 1 , VSWorldData.fleet.baseInfo.star , level );
			u2.transform.position = new Vector3(9999,99999,0);
			u2.transform.up = Vector3.up;

			basicTurrets.Add(u2);
		}
		
		foreach (var info in VSWorldData.fleet.skillInfos)
		{
			skills.Add( info.name );
		}
	}

	/// <summary>
	/// Recalculates only the real-level units, turrets and base; the level-1 copies are left as
	/// built.
	/// </summary>
	public static void Recalc()
	{
		foreach (var item in units)
		{
			item.Recalc();
		}

		foreach (var item in turrets)
		{
			item.Recalc();
		}

		unitBase.Recalc();
	}

	/// <summary>
	/// Raises the base and every turret one level together, matching Init, where turrets take the
	/// base's level; the level-1 copies stay at level 1.
	/// </summary>
	public static void BaseLevelUp()
	{
		unitBase.GetComponent<Part>().LevelUp(1);
		unitBase.Recalc();

		for (int i = 0; i < turrets.Count; i++)
		{
			turrets[i].GetComponent<Part>().LevelUp(1);
			turrets[i].Recalc();
		}
	}
}
