/*
 * Variant of the summon skill that fills every summon point in one go, spending one charge per
 * point. It keeps the base fields, start delay, OnUpdate renewal and OnFree behaviour, and
 * replaces Summon and Unsummon.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillSummonUnitMulti : SkillSummonUnit
{
	/// <summary>
	/// Declared without override, so it hides the base Summon: calls through a SkillSummonUnit
	/// reference run the single-unit version, and this one returns success instead of a unit.
	/// </summary>
	public bool Summon()
	{
		// Needs one charge per point, so 3 points need 3 charges, all spent together; randomPoint
		// and the point cursor are not used here.
		if (_unitLeftCount >= _summonPoints.Count && _unitSummonTimer <= 0 && autoCast)
		{
			_unitSummonTimer = unitSummonDuation;
			_unitLeftCount -= _summonPoints.Count;

			var absUnitName = unit.unitName.Split('_');
			var _unitName = absUnitName[0] + "_" + unitSummonSubType;

            for (int i = 0; i < _summonPoints.Count; i++)
            {
                SimpleUnit su = UnitManager.CreateSimpleUnitSummoned(unit.playerId, _unitName, unit.level, unit.GetComponent<Part>().star, unit.faction, unit);
                su.ResetPosition(_summonPoints[i].position.Z(-0.8f), unit.playerId == 0 ? Vector3.up : Vector3.down);

                int ai_channel = unit.GetComponent<VSUnitAI>().channel;
                //加载Unit Summoner的通道信息
                System.Type aiType = System.Type.GetType(VSUnitConfigDefine.Get(_unitName).ai);
                VSUnitAI_Summoned ai = (VSUnitAI_Summoned)su.gameObject.GetComponent(aiType);
                if (ai == null)
                {
                    ai = (VSUnitAI_Summoned)su.gameObject.AddComponent(aiType);
                    ai.Init(VS2BattleMain.instance.baseHulls[1 - unit.playerId].unitBase[ai_channel], unit.playerId, ai_channel, unit.GetComponent<VSUnitAI_Summoner>());
                }
                else
                {
                    ai.Reinit(VS2BattleMain.instance.baseHulls[1 - unit.playerId].unitBase[ai_channel], unit.playerId, ai_channel, unit.GetComponent<VSUnitAI_Summoner>());
                }

                ai.PushCmd(0);
                ai.isEntered = true;
                su.Valid();

                VS2BattleMain.instance.chlUnits[unit.playerId][unit.GetComponent<VSUnitAI>().channel].AddLast(ai);

                _units.AddLast(su);
            }

            return true;
		}
		return false;
	}

    public override void Unsummon(Unit craft)
    {
        // Gives back one charge per unit, so a full wave is ready again only once each point's
        // charge has returned or been renewed.
        _unitLeftCount++;
        for (var bullet = _units.First; bullet != null; )
        {
            var next = bullet.Next;
            if (bullet.Value == craft)
            {
                _units.Remove(bullet);
            }
            bullet = next;
        }
        craft.Free();
    }
}
