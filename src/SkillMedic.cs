/*
 * Trigger-cast heal: on each cast, every other unit of the same player within radius on the x-y
 * plane gets a Medic effect and regains hpRecoverPercent of its maximum hp, capped at that
 * maximum.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class SkillMedic : Skill
{
    public float hpRecoverPercent;
    public float radius;

    protected override void OnEndCast()
    {
    }

    protected override void OnStartCast()
    {

        LinkedList<Unit> allUnits = UnitManager.GetUnits(unit.playerId);
        foreach (var ut in allUnits)
        {
            Vector3 tmp = this.unit.transform.position - ut.transform.position;
            // Distance ignores z and compares squared values against radius squared, avoiding a
            // square root.
            tmp.z = 0;
            // The caster itself is never healed.
            if (ut == this.unit)
            {
                continue;
            }
            if (tmp.sqrMagnitude < radius * radius)
            {
                EffectManager.CreateEffect("Medic", string.Empty, Color.white, ut.style, ut.transform.position);
                // Example: hp 1200 at 15 percent adds 180; the int cast drops fractions, and the
                // cap below applies after.
                ut.curHp += (int)(ut.hp * (hpRecoverPercent/100f));
                if (ut.curHp > ut.hp)
                {
                    ut.curHp = ut.hp;
                }
            }
        }
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        base.mode = SkillMode.TriggerCast;
        // Base plus level add per level above 1 plus star add per star, the same scaling as the
        // boss restore-hp skill.
        hpRecoverPercent = VSUtils.ReadAttrFloat(skillBaseAttrNode, "hpRecoverPercent", 0) + VSUtils.ReadAttrFloat(skillLevelUpAddNode, "hpRecoverPercent", 0) * (level - 1) + VSUtils.ReadAttrFloat(skillStarUpAddNode, "hpRecoverPercent", 0) * star;
        // A missing radius reads as 0, so no unit is in range.
        radius = VSUtils.ReadAttrFloat(skillBaseAttrNode, "radius", 0);
    }
}
