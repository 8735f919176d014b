/*
 * Passive skill that adds a BuffVampire to its unit when cast, with a percentage read from XML.
 */
using UnityEngine;
using System.Xml;
public class SkillVampire : Skill
{
    public float hpVampirePercent = 5;
    protected override void OnStartCast()
    {
        Buff.CreateAndAdd<BuffVampire>(unit, this, string.Empty);
    }
    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        mode = SkillMode.Passive;
        // Level 1 adds no level bonus: base 5, level add 1 at level 3 and star add 2 at star 1
        // give 5 + 2 + 2 = 9.
        hpVampirePercent = VSUtils.ReadAttrFloat(skillBaseAttrNode, "hpVampirePercent", 0)
            + VSUtils.ReadAttrFloat(skillLevelUpAddNode, "hpVampirePercent", 0) * (level - 1) + VSUtils.ReadAttrFloat(skillStarUpAddNode, "hpVampirePercent", 0) * star;
    }
}
