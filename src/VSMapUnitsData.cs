/*
 * Holds a list of map units serialized as MapUnit elements, each with a type, position, angle,
 * unit name, mission id and faction. The player property scans the list for the Player entry. Init
 * seeds the list with the player ship and then calls AddMissionUnit for mission 1.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using CibaLibs;
using UnityEngine;

[XmlRoot("VSMapUnits")]
public class VSMapUnitsData 
{
	public const string filename = "VSMapUnits.xml";
	
	public class MapUnit
	{
		[XmlElement]
		public VSMapUnitsData.Type type;
		
		[XmlElement]
		public int palentId;
		
		[XmlElement]
		public Vector2 position;
		
		[XmlElement]
		public float angle;
		
		[XmlElement]
		public string unitName;
		
		[XmlElement]
		public int missionId;
		
		[XmlElement]
		public int faction;
	}
	
	public enum Type
	{
		Player,
		Mission,
		Pirate
	}

	[XmlElement("MapUnit")]
	public List<MapUnit> list = new List<MapUnit>();
	
	/// <summary>
	/// Computed on each read and kept out of the XML; returns the first Player entry, or null when
	/// there is none.
	/// </summary>
	[XmlIgnore]
	public MapUnit player
	{
		get
		{
			foreach(var unit in list)
			{
				if(unit.type == Type.Player)
					return unit;
			}
			return null;
		}
	}
	
	public void Save()
	{
	}
	
	/// <summary>
	/// Calling Init on a list that already has a player adds a second one, and the player property
	/// keeps returning the first.
	/// </summary>
	public void Init()
	{	
		var unit = new MapUnit();
		unit.palentId = 0;
		unit.faction = 1;
		unit.position = Vector2.zero;
		unit.unitName = "Human_BattleShip";
		unit.type = Type.Player;
		list.Add(unit);
		
		AddMissionUnit(1);
	}
	
	public void MapCheck()
	{
	}
	
	public void AddMissionUnit(int missionId)
	{
	}
}
