/*
 * Trigger skill that fires one large missile up the chosen channel. OnStartCast sets the source at
 * the channel's x, 400 beyond the caster's base line, and launches the configured bullet type with
 * the attackInfo loaded in OnInit. The missile faces +y for player 0 and -y otherwise.
 */
using UnityEngine;
using System.Xml;

public class SkillBaseBigBomb : BaseSkill
{
    public float hpRecoverPercent;
    public float radius;

    private int attackCount;
    private AttackInfo attackInfo = new AttackInfo();
    private string flyerTypeName = "BigAOEMissile";

    protected override void OnEndCast()
    {

    }

    protected override void OnStartCast()
    {
        _CreateMissiles();
    }

    private void _CreateMissiles()
    {
        Vector3 posSrc = Vector3.zero;
        // castChannel indexes battleVSmoveChannelPosX, so it must be a valid channel index before
        // the cast starts.
        posSrc.x = VSConst.battleVSmoveChannelPosX[castChannel];
        if (isPlayer0)
        {
            posSrc.y = -VSConst.battleVSBasePosY - 400;
        }
        else
        {
            posSrc.y = VSConst.battleVSBasePosY + 400;
        }
        Vector3 up = new Vector3(0, isPlayer0 ? 1 : -1, 0);
        // The same attackInfo object is passed on every cast without copying.
        BulletManager.CreateBullet(flyerTypeName, up, posSrc, unit, attackInfo);
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        mode = SkillMode.TriggerCast;
        // Defaults to Channel targeting unless the skill node overrides castType.
        castType = VSUtils.ReadAttrEnum<CastType>(skillNode, "castType", CastType.Channel);

        // Loads the damage data once at init; later casts reuse it unchanged.
        attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, part, level, star, attrCharGain);

        attackCount = VSUtils.ReadAttrInt(skillBaseAttrNode, "count", 0) + VSUtils.ReadAttrInt(skillStarUpAddNode, "count", 0) * star;
        castRadius = VSUtils.ReadAttrInt(skillBaseAttrNode, "radius", 0);

        flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", flyerTypeName);

        skillPoint = VSUtils.ReadAttrInt(skillBaseAttrNode, "skillPoint", 0);
    }
}
