/*
 * Trigger skill that rains a configured number of area missiles onto random spots within
 * castRadius of castPosition. OnStartCast starts one coroutine per missile on the battle main
 * instance, and each coroutine waits a random delay in [0, duration) before spawning its missile.
 * Missiles therefore land in random order and can overlap in time. Each missile starts at its
 * target x, 400 beyond the caster's base line in y, heading +y for player 0 and -y otherwise.
 * OnInit reads the count, radius, bullet type and skill point cost from XML.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;

public class SkillBaseAOEMissleGroup : BaseSkill
{
    public float hpRecoverPercent;
    public float radius;

    private int attackCount;
    private AttackInfo attackInfo = new AttackInfo();
    private string flyerTypeName = "PositionAOEMissile";

    protected override void OnEndCast()
    {

    }

    protected override void OnStartCast()
    {
        for (int i = 0; i < attackCount; ++i )
        {
            // Each coroutine draws its own delay, so spawn order is random and not evenly spaced.
            VS2BattleMain.instance.StartCoroutine(_CreateOneMissiles(UnityEngine.Random.Range(0.0f, duration)));
        }
    }

    private System.Collections.IEnumerator _CreateOneMissiles(float time)
    {
        yield return new WaitForSeconds(time);
        // Copied so each missile keeps its own positionDest instead of overwriting the shared
        // template.
        AttackInfo info = attackInfo.Copy();
        // insideUnitCircle returns a point within the unit disc, so scaling by castRadius spreads
        // targets over a disc; castRadius 200 gives offsets of up to 200 in any direction. z is
        // then cleared to keep the target on the play plane.
        Vector3 pos = castPosition + (Vector3)UnityEngine.Random.insideUnitCircle * castRadius;
        pos.z = 0;
        info.positionDest = pos;
        // The source keeps the target's x, so the missile flies straight along y.
        Vector3 posSrc = pos;
        if (isPlayer0)
        {
            // Player 0 fires from below its base line at negative y; the other side fires from
            // above at positive y.
            posSrc.y = -VSConst.battleVSBasePosY - 400;
        }
        else
        {
            posSrc.y = VSConst.battleVSBasePosY + 400;
        }
        Vector3 up = new Vector3(0, isPlayer0 ? 1 : -1, 0);
        BulletManager.CreateBullet(flyerTypeName, up, posSrc, unit, info);
    }

    private System.Collections.IEnumerator _CreateMissiles()
    {
        // Spaces the shots evenly with the last one at the end: duration 4 with 5 shots gives a 1
        // second wait between shots.
        float time = duration / (attackCount - 1);
        for (int i = 0; i < attackCount; ++i)
        {
            AttackInfo info = attackInfo.Copy();
            Vector3 pos = castPosition + (Vector3)UnityEngine.Random.insideUnitCircle * castRadius;
            pos.z = 0;
            info.positionDest = pos;
            Vector3 posSrc = pos;
            if (isPlayer0)
            {
                posSrc.y = -VSConst.battleVSBasePosY - 400;
            }
            else
            {
                posSrc.y = VSConst.battleVSBasePosY + 400;
            }
            Vector3 up = new Vector3(0, isPlayer0 ? 1 : -1, 0);
            BulletManager.CreateBullet(flyerTypeName, up, posSrc, unit, info);
            yield return new WaitForSeconds(time);
        }
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode,SkillAttrCharGain attrCharGain)
    {
        mode = SkillMode.TriggerCast;

        castType = VSUtils.ReadAttrEnum<CastType>(skillNode, "castType", CastType.Position);

        attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, part, level, star,attrCharGain);

        // Count is the base count plus the per-star add times star. For example, base 6 with a
        // star add of 2 at star 3 gives 12, before any character gain.
        attackCount = VSUtils.ReadAttrInt(skillBaseAttrNode, "count", 0) + VSUtils.ReadAttrInt(skillStarUpAddNode, "count", 0) * star;
        if (attrCharGain != null)
        {
            // GetAttrGainInt receives the current count, and its result is added to it rather than
            // assigned.
            attackCount += attrCharGain.GetAttrGainInt("count", attackCount);
        }

        // radius is read as an integer and stored in castRadius, which sets the spread of the
        // missile targets.
        castRadius = VSUtils.ReadAttrInt(skillBaseAttrNode, "radius", 0);

        flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", flyerTypeName);

        skillPoint = VSUtils.ReadAttrInt(skillBaseAttrNode, "skillPoint", 0);

    }
}
