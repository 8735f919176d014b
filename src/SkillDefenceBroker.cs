/*
 * Passive skill that only stores defenceDownPercent and effectTime, read from the base attribute
 * node at init with a default of 0; casting does nothing.
 */
using UnityEngine;
using System.Xml;

public class SkillDefenceBroker : Skill
{
    public float defenceDownPercent;
    public float effectTime;

    protected override void OnStartCast()
    {
    }
    
    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        base.mode = SkillMode.Passive;
        // Neither value scales with level or star.
        this.defenceDownPercent = VSUtils.ReadAttrFloat(skillBaseAttrNode, "defenceDownPercent", 0);
        this.effectTime = VSUtils.ReadAttrFloat(skillBaseAttrNode, "effectTime", 0);
    }
}
