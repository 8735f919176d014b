/*
 * Passive skill that only sets its mode at init and does nothing else here.
 */
using UnityEngine;
using System.Xml;

public class SkillGuardModule : Skill
{
    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        base.mode = SkillMode.Passive;
    }
}
