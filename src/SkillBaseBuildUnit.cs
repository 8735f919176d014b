/*
 * Active skill that spawns one unit, named by the XML "unitName", in the chosen channel and keeps
 * the cast running while that unit lives. OnStartCast builds the unit only inside a battle.
 * _CreateUnit places it near the start line, attaches or reinitialises the AI type configured for
 * it, aims it at the opposing base in the same channel, and adds the AI to the channel's unit
 * list. OnUpdate cancels the skill once the unit is null or dead.
 */
using UnityEngine;
using System;
using System.Xml;

public class SkillBaseBuildUnit : BaseSkill
{
    private string unitName;

    private Unit _unit;
    private bool _inCast=false;

    protected override void OnEndCast()
    {

    }

    protected override void OnStartCast()
    {
        if (Common.isInBattle && VS2BattleMain.instance != null)
        {
            _CreateUnit();
            // Set only after the unit is created, so OnUpdate checks it only once _unit is
            // assigned.
            _inCast = true;
        }
    }

    public override void OnUpdate()
    {
        if (_inCast)
        {
            // Covers both a missing unit and a dead one; either way the skill is cancelled.
            if (_unit == null || !_unit.isAlive)
            {
                Cancel();
            }
        }
        base.OnUpdate();
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        mode = SkillMode.Active;
        castType = VSUtils.ReadAttrEnum<CastType>(skillNode, "castType", CastType.Channel);

        skillPoint = VSUtils.ReadAttrInt(skillBaseAttrNode, "skillPoint", 0);

        // Falls back to an empty name when the attribute is absent.
        unitName = VSUtils.ReadAttrStr(skillBaseAttrNode, "unitName", String.Empty);
    }

    protected void _CreateUnit()
    {
        // Level and star come from the fleet base info, not from this skill's own level and star;
        // the last argument is 1.
        _unit = UnitManager.CreateSimpleUnit(unit.playerId, unitName, VSWorldData.fleet.baseInfo.level, VSWorldData.fleet.baseInfo.star, 1);
        float posx = VSConst.battleVSmoveChannelPosX[castChannel];
        if (isPlayer0)
        {
            // Player 0's unit spawns at negative y facing up and the other side's at positive y
            // facing down, with offsets of 100 and 200 past the start line respectively.
            _unit.ResetPosition(new Vector3(posx, -VSConst.battleVSStartPosY - 100, 0), Vector3.up);
        }
        else
        {
            _unit.ResetPosition(new Vector3(posx, VSConst.battleVSStartPosY + 200, 0), Vector3.down);
        }

        // The AI type is looked up by the name string in the unit config, so that string must
        // resolve to a VSUnitAI subtype.
        Type typeAi = Type.GetType(VSUnitConfigDefine.Get(unitName).ai);
        VSUnitAI ai = (VSUnitAI)_unit.gameObject.GetComponent(typeAi);
        if (ai == null)
        {
            ai = (VSUnitAI)_unit.gameObject.AddComponent(typeAi);
            // 1 - playerId selects the other player's base hull as the target, so playerId must be
            // 0 or 1.
            ai.Init(VS2BattleMain.instance.baseHulls[1 - unit.playerId].unitBase[castChannel], unit.playerId, castChannel);
        }
        else
        {
            ai.Reinit(VS2BattleMain.instance.baseHulls[1 - unit.playerId].unitBase[castChannel], unit.playerId, castChannel);
        }

        ai.PushCmd(0, 0);

        // Registering in chlUnits[player][channel] makes the unit visible to code that walks that
        // channel's list.
        VS2BattleMain.instance.chlUnits[unit.playerId][castChannel].AddLast(ai);

    }
}
