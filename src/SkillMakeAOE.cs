/*
 * Trigger-cast skill that, on each cast, spawns the AOE effect named in its loaded attack info at
 * the unit's position, tagged with the unit's faction and player id.
 */
using System.Xml;

public class SkillMakeAOE : Skill
{
    private AttackInfo m_Info = new AttackInfo();
    private string aoeName = "AOE";

    protected override void OnStartCast()
    {
        // Nothing is created when the unit is gone or no longer valid.
        if (this.unit == null || this.unit.isValid == false)
        {
            return;
        }
        BulletManager.CreateAOE(this.m_Info.aoeEffect, this.unit.transform.position, m_Info, this.unit, this.unit.faction, this.unit.playerId);
    }

    protected override void OnEndCast()
    {
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        base.mode = SkillMode.TriggerCast;
        // The AOE effect name and its attack values both come from this load.
        m_Info.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, this.part, this.level, this.star, attrCharGain);
    }
}
