/*
 * Auto-targeting skill that fires a MissileEngineTearer at an enemy in this unit's channel. While
 * the skill is ready, each update asks _DetectTarget for a unit; a hit becomes the attack's locked
 * target and casting starts, and OnStartCast launches the missile from the unit's edge toward that
 * target and hands the missile this skill. Detection is throttled by a 0.15-second timer that
 * OnUpdate counts down and the detector resets after each scan.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class SkillEngineTearer : Skill
{
    public float effectTime;
    public float speedDownPercent;

    private AttackInfo attackInfo = new AttackInfo();
    private string flyerTypeName = "PositionAOEMissile";
    /// <summary>
    /// Starts at 0.15, so the first scan waits that long after the skill is created.
    /// </summary>
    private float _detectTimer = 0.15F;


    public override void OnUpdate()
    {
        if (_detectTimer > 0f)
        {
            _detectTimer -= Time.deltaTime;

            // Clamped at zero so the > 0 check in _DetectTarget passes on the next ready frame.
            if (_detectTimer < 0f)
            {
                _detectTimer = 0f;
            }
        }

        if (this.GetSkillState() == SkillState.Ready)
        {
            Unit target = _DetectTarget();
            if (target != null)
            {
                // Must be set before Cast, since OnStartCast reads targetLocked to aim.
                attackInfo.targetLocked = target;
                this.Cast();
            }
        }

        base.OnUpdate();
    }

    protected List<Unit> __tempTargetList = new List<Unit>();
    protected Unit _DetectTarget()
    {
        float distance = attackInfo.fireDistance;
        if (VS2BattleMain.instance == null)
		{
			return null;
		}
		VSUnitAI ai = unit.GetComponent<VSUnitAI>();
		if (ai == null)
		{
			return null;
		}
        
		if (_detectTimer > 0f )
		{
			return null;
		}
		_detectTimer = 0.15F;

        __tempTargetList.Clear();
        bool findChannel = false;
        // Indexing by 1 - player selects the other side's units in this unit's channel when player
        // is 0 or 1.
        var chl = VS2BattleMain.instance.chlUnits[1 - ai.player][ai.channel];
        foreach (var t in chl)
        {
            if (t == null || t.unit == null || t.unit.isValid == false)
                continue;
            // Units beyond 2000 on y in either direction are ignored.
            if (Mathf.Abs(t.unit.position.y) > 2000)
                continue;
            float disY = Mathf.Abs(t.unit.position.y - unit.position.y);
            // Collection starts at the first unit within 90% of the fire distance on y, then adds
            // units within the full distance until one is out of range, which ends the scan; with
            // distance 500 it starts below 450 and stops at 500 or more.
            if (disY < distance * 0.9f)
            {
                findChannel = true;
            }
            if (findChannel)
            {
                if (disY < distance)
                {
                    __tempTargetList.Add(t.unit);
                }
                else
                {
                    break;
                }
            }
        }

		if (__tempTargetList.Count == 0)
			return null;
		if (__tempTargetList.Count == 1)
			return __tempTargetList[0];
		// Random.Range(0, 2) returns 0 or 1, so half the time the nearest candidate by squared
		// distance wins and otherwise a random one.
		if (Random.Range(0, 2) == 0)
		{
			float lastDist = 100000000000.0F;
			Unit ret = null;

			for (int i = 0; i < __tempTargetList.Count; i++)
			{
				float dist = (this.unit.position - __tempTargetList[i].position).sqrMagnitude;
				if (dist < lastDist)
				{
					lastDist = dist;
					ret = __tempTargetList[i];
				}
			}
			return ret;
		}
		else
			return __tempTargetList[UnityEngine.Random.Range(0, __tempTargetList.Count)];
    }

    #region TriggerCast

    protected override void OnEndCast()
    {
    }

    protected override void OnStartCast()
    {
        Vector3 dir = this.attackInfo.targetLocked.position - this.unit.position;
        // z is zeroed before normalizing so the direction lies in the x-y plane, and the missile
        // spawns one bound radius out along it.
        dir.z = 0;
        dir.Normalize();

        Vector3 pos = this.unit.position + dir * this.unit.boundRadius;
        VSAudioPlayer.Play(VSAudio.FireNormal);
        MissileEngineTearer missile = BulletManager.CreateBullet(flyerTypeName, dir, pos, unit, attackInfo) as MissileEngineTearer;
        // The missile gets this skill object, whose public effectTime and speedDownPercent are
        // loaded in OnInit.
        missile.skill = this;
    }
    #endregion
    
    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        base.mode = SkillMode.TriggerCast;

        attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, this.part, this.level, this.star, attrCharGain);
        flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", flyerTypeName);

        this.effectTime = VSUtils.ReadAttrFloat(skillBaseAttrNode, "effectTime", 0);
        this.speedDownPercent = VSUtils.ReadAttrFloat(skillBaseAttrNode, "speedDownPercent", 0);
    }
}
