/*
 * Loads the driver table from a data asset, answers lookups by name, and picks a random driver for
 * a generic source. For units and turrets the candidate drivers come from the allowed-driver
 * element of the unit document; for other sources they come from the skill element. Candidates are
 * matched to driver keys by substring, cached per name, and drawn weighted by each driver's prob.
 * Init must run before any other call, because every method reads _drivers.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening;

using CibaLibs;

public class VSDriverDefine
{
	private static CibaXmlDictionary_Item<VSDriver> _drivers;
	
	public static void Init()
	{
		_drivers = DataUtils.LoadDataFromAsset<CibaXmlDictionary_Item<VSDriver>>("Data/Define/VSDriverDefine", true);
	}
	
	public static VSDriver Get(string name)
	{
		return _drivers[name];
	}
	
	public static bool Has(string name)
	{
		return _drivers.ContainsKey(name);
	}
	
	/// <summary>
	/// Cache of candidate lists keyed by source name; GetAllowList and GetSkillList both read and
	/// fill this same dictionary.
	/// </summary>
	private static Dictionary<string, List<string>> _driverAllows = new Dictionary<string, List<string>>();
	private static List<string> _skillAllows = new List<string>();
	private static List<string> _turretAllows = new List<string>();
	
	
	public static List<string> GetAllowList(string name)
	{
		List<string> ret;
		if(_driverAllows.TryGetValue(name, out ret))
			return ret;
			
		ret = new List<string>();
		var allowInfo = SimpleUnitDefine.GetAllowDriverInfo(SimpleUnitDefine.GetUnitDoc(name));
		
		if(allowInfo != null)
		{
			foreach(XmlElement child in allowInfo.ChildNodes)
			{
				// A child element matches every driver key that contains its element name, so a
				// child named Laser picks up any key with Laser in it; a key matched by two
				// children is added twice.
				foreach(string driverName in _drivers.Keys)
				{
					if(driverName.Contains(child.Name))
					{
						ret.Add(driverName);
					}
				}
			}
		}
				
		// An empty list is cached too, so a name with no allowed drivers is not looked up again.
		_driverAllows.Add(name, ret);
		return ret;
	}
	
	public static List<string> GetSkillList(string name)
	{
		List<string> ret;
		if(_driverAllows.TryGetValue(name, out ret))
			return ret;
			
		ret = new List<string>();
		var skillInfo = SkillDefine.GetSkillName(name);
		
		if(skillInfo != null)
		{
			foreach(XmlElement child in skillInfo.ChildNodes)
			{
				foreach(string driverName in _drivers.Keys)
				{
					if(driverName.Contains(child.Name))
					{
						ret.Add(driverName);
					}
				}
			}
		}
				
		_driverAllows.Add(name, ret);
		return ret;
	}
	
	public static VSDriver RandomDriver(VS2GenericSource source)
	{
		var name = source.genericName;
		
		if(source.type == GenericType.Unit || source.type == GenericType.Turret)
		{
			var allows = GetAllowList(name);
			// No candidates means no draw, and the caller gets null.
			if(allows.Count == 0)
				return null;
				
			var weightEvent = new CibaWeightEvent<string>();
			foreach(var driverName in allows)
				weightEvent.AddEvent(driverName, _drivers[driverName].prob);
				
			return _drivers[weightEvent.Get()];
		}
		else
		{
			var allows = GetSkillList(name);
			if(allows.Count == 0)
				return null;
				
			var weightEvent = new CibaWeightEvent<string>();
			foreach(var driverName in allows)
				weightEvent.AddEvent(driverName, _drivers[driverName].prob);
				
			return _drivers[weightEvent.Get()];
		}
	}
}
