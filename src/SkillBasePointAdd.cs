/*
 * Sustained skill that, during a battle, gives the caster's building a one-off point grant plus a
 * recovery-speed bonus, and removes the bonus when the cast ends. OnStartCast and OnEndCast choose
 * player0Building or enemy1Building by isPlayer0 and show start and end messages. OnInit scales
 * pointAdd and recoverAdd by level and star.
 */
using UnityEngine;
using System.Xml;

public class SkillBasePointAdd : BaseSkill
{
    public float hpRecoverPercent;
    public float radius;

    public float recoverAdd;
    public int pointAdd;


    protected override void OnEndCast()
    {
        // Skipped outside a battle or when there is no battle main instance, as in OnStartCast.
        if (Common.isInBattle && VS2BattleMain.instance != null)
        {
            CibaMsgScrollManager.ShowSceneMsgWithKey("SkillBasePointAddOver");

            if (isPlayer0)
            {
                // Subtracts exactly what OnStartCast added, so start and end must run in pairs
                // with an unchanged recoverAdd; the granted points are not taken back.
                VS2BattleMain.instance.player0Building.buffRecoverSpeedAdd -= recoverAdd;
            }
            else
            {
                VS2BattleMain.instance.enemy1Building.buffRecoverSpeedAdd -= recoverAdd;
            }
        }
    }

    protected override void OnStartCast()
    {
        if (Common.isInBattle && VS2BattleMain.instance != null)
        {
            CibaMsgScrollManager.ShowSceneMsgWithKey("SkillBasePointAddStart");

            if (isPlayer0)
            {
                // Points are granted once at start; the recovery bonus lasts until OnEndCast.
                VS2BattleMain.instance.player0Building.AddPoint(pointAdd);
                VS2BattleMain.instance.player0Building.buffRecoverSpeedAdd += recoverAdd;
            }
            else
            {
                VS2BattleMain.instance.enemy1Building.AddPoint(pointAdd);
                VS2BattleMain.instance.enemy1Building.buffRecoverSpeedAdd += recoverAdd;
            }
        }
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        mode = SkillMode.SustainedCast;
        castType = VSUtils.ReadAttrEnum<CastType>(skillNode, "castType", CastType.Click);


        skillPoint = VSUtils.ReadAttrInt(skillBaseAttrNode, "skillPoint", 0);

        // Summed as floats, then truncated to int. For example, base 50 and level add 10 at level
        // 4 with star add 0 gives 80; recoverAdd below stays a float.
        pointAdd        = (int)(VSUtils.ReadAttrFloat(skillBaseAttrNode, "pointAdd", 0) + VSUtils.ReadAttrFloat(skillLevelUpAddNode, "pointAdd", 0) * (level - 1) + VSUtils.ReadAttrFloat(skillStarUpAddNode, "pointAdd", 0) * star);
        recoverAdd      = VSUtils.ReadAttrFloat(skillBaseAttrNode, "recoverAdd", 0) + VSUtils.ReadAttrFloat(skillLevelUpAddNode, "recoverAdd", 0) * (level - 1) + VSUtils.ReadAttrFloat(skillStarUpAddNode, "recoverAdd", 0) * star;
    }
}
