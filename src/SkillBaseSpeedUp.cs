/*
 * Sustained skill that speeds up the caster's units in the chosen channel for as long as the cast
 * lasts. OnStartCast buffs every unit already listed in that channel and subscribes to the side's
 * unit-created event, so units spawned later in the channel are buffed too. OnEndCast unsubscribes
 * from the same event. Both steps run only inside a battle, and OnInit scales speed and defence by
 * level and star.
 */
using UnityEngine;
using System.Xml;

public class SkillBaseSpeedUp : BaseSkill
{
    public int speed;
    public int defence;

    /// <summary>
    /// The event reports spawns in every channel; only the cast channel's units are buffed.
    /// </summary>
    private void OnUnitCreated(Unit unit,int channel)
    {
        if (channel == castChannel)
        {
            // The buff is given this skill as its source, with an empty string argument.
            Buff.CreateAndAdd<BuffSpeedUp>(unit, this, string.Empty);
        }
    }

    private void SetUnitBuffOnStart(Unit unit)
    {
        Buff.CreateAndAdd<BuffSpeedUp>(unit, this, string.Empty);
    }

    protected override void OnEndCast()
    {
        if (Common.isInBattle && VS2BattleMain.instance != null)
        {
            if (isPlayer0)
            {
                // Only the subscription is undone here; buffs already applied are not touched by
                // this method.
                VS2BattleMain.instance.onUnitCreatedPlayer0 -= OnUnitCreated;
            }
            else
            {
                VS2BattleMain.instance.onUnitCreatedEnemy1 -= OnUnitCreated;
            }
        }
    }

    protected override void OnStartCast()
    {
        if (Common.isInBattle && VS2BattleMain.instance != null)
        {
            if (isPlayer0)
            {
                VS2BattleMain.instance.onUnitCreatedPlayer0 += OnUnitCreated;

                // chlUnits[0] is used for player 0 and chlUnits[1] otherwise; castChannel must be
                // a valid channel index.
                CibaLinkedList<VSUnitAI> channelUnits = VS2BattleMain.instance.chlUnits[0][castChannel]; channelUnits.ForEach(u =>
                {
                    SetUnitBuffOnStart(u.unit);
                });
            }
            else
            {
                VS2BattleMain.instance.onUnitCreatedEnemy1 += OnUnitCreated;

                CibaLinkedList<VSUnitAI> channelUnits = VS2BattleMain.instance.chlUnits[1][castChannel]; channelUnits.ForEach(u =>
                {
                    SetUnitBuffOnStart(u.unit);
                });
            }
        }
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        mode = SkillMode.SustainedCast;
        castType = VSUtils.ReadAttrEnum<CastType>(skillNode, "castType", CastType.Channel);

        skillPoint = VSUtils.ReadAttrInt(skillBaseAttrNode, "skillPoint", 0);

        // Each stat is base + per-level add × (level − 1) + per-star add × star, truncated to int,
        // so level 1 adds nothing. For example, base 5 and level add 1 at level 3, star 0 gives 7.
        defence      = (int)(VSUtils.ReadAttrFloat(skillBaseAttrNode, "defence", 0) + VSUtils.ReadAttrFloat(skillLevelUpAddNode, "defence", 0) * (level - 1) + VSUtils.ReadAttrFloat(skillStarUpAddNode, "defence", 0) * star);
        speed        = (int)(VSUtils.ReadAttrFloat(skillBaseAttrNode, "speed", 0) + VSUtils.ReadAttrFloat(skillLevelUpAddNode, "speed", 0) * (level - 1) + VSUtils.ReadAttrFloat(skillStarUpAddNode, "speed", 0) * star);
    }
}
