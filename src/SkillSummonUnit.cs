/*
 * Lets a unit spawn helper units at its transforms whose names start with "Summon", limited by a
 * stock of charges. maxCount is both the starting stock and the cap on live units plus unused
 * charges. Summon spends one charge and starts a cooldown. OnUpdate drops dead units and regains
 * one charge per unitRenewDuration while below the cap, and Unsummon returns a charge and frees
 * the unit. Summoning stays blocked until a coroutine started in battle sets autoCast after delay,
 * and OnFree kills the summoned units when destoryUnitOnDie is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class SkillSummonUnit : Skill
{
    protected string unitSummonSubType = string.Empty;
    protected bool destoryUnitOnDie = true;
    protected int maxCount = 1;

    protected float unitRenewDuration = 1;
    protected float unitSummonDuation = 0.5f;

    protected float delay = 10;
    protected int _unitLeftCount;
    private int _curSummmonPoint = 0;
    protected float _unitRenewTimer;
    protected float _unitSummonTimer;
    protected LinkedList<Unit> _units = new LinkedList<Unit>();
    protected List<Transform> _summonPoints = new List<Transform>();
    protected bool randomPoint;
    public int buildPointCast;
    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        mode = SkillMode.Special;
        autoCast = false;
        
        unitSummonSubType = VSUtils.ReadAttrStr(skillBaseAttrNode, "unitSummonSubType", string.Empty);

        // Count grows with stars: base count 2 and star-up count 1 at star 3 give 5.
        maxCount = VSUtils.ReadAttrInt(skillBaseAttrNode, "count", 0) + VSUtils.ReadAttrInt(skillStarUpAddNode, "count", 0) * star;
        destoryUnitOnDie = VSUtils.ReadAttrBool(skillBaseAttrNode, "destoryUnitOnDie", destoryUnitOnDie);
        unitRenewDuration = VSUtils.ReadAttrFloat(skillBaseAttrNode, "unitRenewDuration", unitRenewDuration);
        unitSummonDuation = VSUtils.ReadAttrFloat(skillBaseAttrNode, "unitSummonDuation", unitSummonDuation);
        delay = VSUtils.ReadAttrFloat(skillBaseAttrNode, "delay", delay);
        randomPoint = VSUtils.ReadAttrBool(skillBaseAttrNode, "randomPoint", randomPoint);
        buildPointCast = VSUtils.ReadAttrInt(skillBaseAttrNode, "buildPointCast", buildPointCast);
        // GetComponentsInChildren searches active descendants at every depth, including the unit's
        // own transform.
        foreach (Transform t in unit.GetComponentsInChildren<Transform>())
        {
            if (t.name.StartsWith("Summon"))
            {
                _summonPoints.Add(t.transform);
            }
        }

        // Falls back to the unit itself so Summon has at least one point to index.
        if (_summonPoints.Count == 0)
            _summonPoints.Add(unit.transform);

        _unitLeftCount = maxCount;
        _unitRenewTimer = unitRenewDuration;
        _unitSummonTimer = 0;

        if(Common.isInBattle)
            VS2BattleMain.instance.StartCoroutine(_StartCastSkill(delay));
    }

    protected override void OnReinit()
    {
        _unitLeftCount = maxCount;        
        _unitRenewTimer = unitRenewDuration;
        _unitSummonTimer = 0;

        autoCast = false;
        
        if(Common.isInBattle)
            VS2BattleMain.instance.StartCoroutine(_StartCastSkill(delay));
    }

    IEnumerator _StartCastSkill(float time)
    {
        yield return new WaitForSeconds(time);
        autoCast = true;
    }

    protected override void OnFree()
    {
        // Units are killed by setting curHp to 0; zeroing _unitLeftCount drops unused charges,
        // though OnUpdate's renew timer can add new ones if it keeps running.
        if (destoryUnitOnDie)
        {
            foreach (Unit u in _units)
            {
                u.curHp = 0;
            }
            _units.Clear();
            _unitLeftCount = 0;
        }
    }

    public virtual Unit Summon()
    {
        // Needs a charge left, the cooldown over and autoCast enabled by the start delay;
        // otherwise nothing is created and null is returned.
        if (_unitLeftCount > 0 && _unitSummonTimer <= 0 && autoCast)
        {
            _unitSummonTimer = unitSummonDuation;
            _unitLeftCount--;
            // Random mode picks any point each time; otherwise _curSummmonPoint cycles through the
            // points in order after each summon.
            if(randomPoint)
            _curSummmonPoint = UnityEngine.Random.Range(0, _summonPoints.Count);

            // The summoned type is the summoner's name up to its first '_' joined to
            // unitSummonSubType, so "A_B" with subtype "C" gives "A_C".
            var absUnitName = unit.unitName.Split('_');
            var _unitName = absUnitName[0] + "_" + unitSummonSubType;

            SimpleUnit su = UnitManager.CreateSimpleUnitSummoned(unit.playerId, _unitName, unit.level, unit.GetComponent<Part>().star, unit.faction, unit);
            su.ResetPosition(_summonPoints[_curSummmonPoint].position.Z(-0.8f), unit.playerId == 0 ? Vector3.up : Vector3.down);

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

            // Registers the new AI in the battle's list for the summoner's player and channel.
            VS2BattleMain.instance.chlUnits[unit.playerId][unit.GetComponent<VSUnitAI>().channel].AddLast(ai);

            _units.AddLast(su);
            if(!randomPoint)
            _curSummmonPoint = (_curSummmonPoint + 1) % _summonPoints.Count;
            return su;
        }

        return null;
    }

	public virtual void Unsummon(Unit craft)
	{
		// A charge is returned even when craft is not in _units; every node holding it is removed
		// before it is freed.
		_unitLeftCount++;
		for(var bullet = _units.First;bullet != null;)
		{
			var next = bullet.Next;
			if(bullet.Value == craft)
			{
				_units.Remove(bullet);
			}
			bullet = next;
		}
		craft.Free();
	}

    public override void OnUpdate()
    {
        for (LinkedListNode<Unit> u = _units.First; u != null;)
        {
            var next = u.Next;
            if (u.Value == null || u.Value.isDie)
            {
                _units.Remove(u);
            }
            u = next;
        }

        if(_units.Count + _unitLeftCount < maxCount)
        {
            // With maxCount 3, one unit alive and one charge left, 2 < 3 so the timer runs; adding
            // the duration back instead of resetting carries any overshoot into the next charge.
            _unitRenewTimer -= Time.deltaTime;
            if (_unitRenewTimer < 0)
            {
                _unitRenewTimer += unitRenewDuration;
                _unitLeftCount++;
            }
        }

        if (_unitSummonTimer > 0)
        {
            _unitSummonTimer -= Time.deltaTime;
            // Clamped at zero so Summon's <= 0 check passes as soon as the cooldown has run out.
            if (_unitSummonTimer < 0)
                _unitSummonTimer = 0;
        }

        base.OnUpdate();
    }
}
