/*
 * Describes a unit by name, level and star, stored as XML attributes.
 */
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

using CibaLibs;
using DG.Tweening;

public class VSPlayerUnitInfo
{
	[XmlAttribute]
	public string name = string.Empty;

	[XmlAttribute]
	public int level;

	[XmlAttribute]
	public int star;

	/// <summary>
	/// XmlSerializer needs this public parameterless constructor to create instances.
	/// </summary>
	public VSPlayerUnitInfo() {}
	
	public VSPlayerUnitInfo(string name, int level = 1, int star = 0)
	{	
		this.name = name;
		this.level = level;
		this.star = star;
	}
}
