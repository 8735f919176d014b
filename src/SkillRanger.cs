using UnityEngine;
using System.Xml;

/// <summary>
/// Sprint skill: on cast the unit gets a BuffRanger that adds speedAdd to its move speed until it
/// fires.
/// </summary>
public class SkillRanger : Skill
{
	public float speedAdd;

	protected override void OnStartCast()
	{
		Buff.CreateAndAdd<BuffRanger>(unit, this, string.Empty);
	}

	protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
	{
		autoCast = true;
		speedAdd = VSUtils.ReadAttrFloat(skillBaseAttrNode, "speedAdd", 0)
			+ VSUtils.ReadAttrFloat(skillLevelUpAddNode, "speedAdd", 0) * (level - 1)
			+ VSUtils.ReadAttrFloat(skillStarUpAddNode, "speedAdd", 0) * star;
		if (attrCharGain != null)
		{
			speedAdd += attrCharGain.GetAttrGain("speedAdd", speedAdd);
		}
	}
}
