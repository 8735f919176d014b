/*
 * Passive skill whose whole effect is set up at init: it adds an AOEHolder component to the unit
 * and passes it the skill's attribute nodes, level, star and character gain.
 */
using UnityEngine;
using System.Xml;

public class SkillDemolition : Skill
{
    protected override void OnStartCast()
    {
    }

    protected override void OnEndCast()
    {
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        base.mode = SkillMode.Passive;
        // A new component is added on every OnInit call.
        AOEHolder holder = unit.gameObject.AddComponent<AOEHolder>();
        holder.Init(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, part, level, star, attrCharGain);
    }
}
