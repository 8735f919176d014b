/*
 * Passive skill that, when cast, gives its unit a BuffThorns linked back to the skill, using
 * bullet settings that OnInit derives from the unit's weapon.
 */
using UnityEngine;
using System.Xml;

public class SkillThorns : Skill
{
    public float radius;
    public AttackInfo attackInfo = new AttackInfo();
    public string flyerTypeName = string.Empty;

    protected override void OnStartCast()
    {
        BuffThorns bApply = Buff.CreateAndAdd<BuffThorns>(unit, this, string.Empty);
        bApply.skill = this;

    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        mode = SkillMode.Passive;

        radius = VSUtils.ReadAttrFloat(skillBaseAttrNode, "radius", radius);
        flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", flyerTypeName);

        // Needs a Weapon on the unit; its attack values are taken, then the missile is set to
        // tracing with a fixed turn rate, speed and range.
        attackInfo = unit.GetComponent<Weapon>().attackInfo.Copy();

        attackInfo.missileType = MissileType.Trace;
        attackInfo.bulletRotateSpeed = 270;
        attackInfo.bulletSpeed = 700;
        attackInfo.bulletDistance = 1100;
    }
}
