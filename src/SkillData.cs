/*
 * XML-serialized skill entry: a name plus level and star bonuses, all stored as attributes.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlTypeAttribute("SkillData")]
public struct SkillData {

	[XmlAttributeAttribute]
	public string name;
	[XmlAttributeAttribute]
	public int levelAdd;
	[XmlAttributeAttribute]
	public int starAdd;
}
