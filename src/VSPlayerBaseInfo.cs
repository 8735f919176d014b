/*
 * Describes a base by unit name, level and star, stored as XML attributes.
 */
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

using CibaLibs;
using DG.Tweening;

public class VSPlayerBaseInfo
{
	[XmlAttribute]
	public string unitName = string.Empty;

	[XmlAttribute]
	public int level;

	[XmlAttribute]
	public int star;
}
