/*
 * Drives a lance weapon mounted on a boss unit: init finds the first child whose name starts with
 * the fire-point name, spawns the lance flyer there and parents it to that child, then each update
 * aims it at the first qualifying enemy hit by a ray cast along the fire point's up axis.
 * Automatic casting stays off until a one-second coroutine on the battle main object turns it on,
 * after both init and reinit. Target picking is throttled by a 0.2-second timer shared between
 * OnUpdate and the picker, so between ray casts the cached target is returned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class SkillBossRayLance : Skill
{
    /// <summary>
    /// Stays null when no child matches the fire-point name, and OnUpdate then never attacks.
    /// </summary>
    protected AppointLance m_MyLance;
    private Unit _attackTarget;
    private Transform _lancePoint;
    /// <summary>
    /// Counts down in OnUpdate only while auto casting; a new ray cast happens once it reaches zero
    /// or below.
    /// </summary>
    private float __pickTimer;

    private AttackInfo attackInfo = new AttackInfo();
    private string flyerTypeName = "Lance_1";
    private int channel = -1;
    private int playerId = -1;
    private string skillPointName = "LancePoint";
    /// <summary>
    /// Reused hit buffer; RaycastNonAlloc fills at most 32 entries, so any further hits along the
    /// ray are dropped.
    /// </summary>
    private RaycastHit2D[] __tempHits = new RaycastHit2D[32];

    public override void OnUpdate()
    {
        if (unit == null || unit.isValid == false)
        {
            return;
        }

        // While the lance is idle, any found target starts an attack; while it is attacking, a new
        // attack is issued only when the pick differs from the current target, so the same target
        // is not attacked again every frame.
        if (autoCast && m_MyLance != null)
        {
            if (!m_MyLance.inAttack)
            {
                this._attackTarget = this._PickTarget();
                if (this._attackTarget != null)
                {
                    m_MyLance.Attack(this._attackTarget, attackInfo);
                }
            }
            else
            {
                Unit found = _PickTarget();
                if (found != null && found != _attackTarget)
                {
                    this._attackTarget = found;
                    m_MyLance.Attack(this._attackTarget, attackInfo);
                }
            }

            this.__pickTimer -= Time.deltaTime;
        }

        base.OnUpdate();
    }

    private Unit _PickTarget()
    {
        // Example: after a ray cast the timer is 0.2, so at 60 frames per second about twelve
        // frames return the cached target before the next cast.
        if (this.__pickTimer > 0)
        {
            return this._attackTarget;
        }
        this.__pickTimer = 0.2f;
        // Casts from the lance point along its up axis, limited to the attack's bullet distance
        // and to this unit's opposing-unit layer mask.
        int cnt = Physics2D.RaycastNonAlloc((Vector2)this._lancePoint.position, (Vector2)this._lancePoint.up, this.__tempHits, this.attackInfo.bulletDistance, LayerManager.GetLayer(this.unit).oppUnitMask);
        TargetPick pick = TargetPick.none;
        for (int i = 0; i < cnt; i++)
        {
            pick = TargetPick.From(ref __tempHits[i]);
            if (pick) {
                var tmpUnit = pick.GetOwnUnit();
                // Special units and buildings are skipped; the first remaining hit in buffer order
                // is chosen.
                if (tmpUnit.isSpecial)
                    continue;
                if (tmpUnit.mainFrame.defenceType == DefenceType.Building)
                    continue;
                return tmpUnit;
            }
        }
        // Null when no hit qualifies; an idle lance then stores null as its target.
        return null;
    }

    private void _Attack()
    {        
    }

    protected override void OnEndCast()
    {
    }

    protected override void OnStartCast()
    {
    }
  
    IEnumerator _StartCastSkill(float time)
    {
        yield return new WaitForSeconds(time);
        autoCast = true;
    }

    protected override void OnReinit()
    {
        autoCast = false;
        if (Common.isInBattle)
        {
            // The coroutine runs on the battle main instance rather than on this skill's unit.
            VS2BattleMain.instance.StartCoroutine(this._StartCastSkill(1));
        }
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        base.mode = SkillMode.TriggerCast;
        autoCast = false;
        if (Common.isInBattle)
        {
            VS2BattleMain.instance.StartCoroutine(this._StartCastSkill(1));
        }

        this.attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, this.part, this.level, this.star, attrCharGain);
        this.flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", flyerTypeName);
        this.skillPointName = VSUtils.ReadAttrStr(skillBaseAttrNode, "firePoint", skillPointName);

        this.m_MyLance = null;
        // Only the first matching child gets a lance; the loop breaks right after creating it.
        for (int i = 0; i < unit.transform.childCount; i++)
        {
            if (unit.transform.GetChild(i).name.StartsWith(this.skillPointName))
            {
                this._lancePoint = this.unit.transform.GetChild(i);
                GameObject go = BulletManager.CreateUnmanaged(this.flyerTypeName, this.unit);
                go.name = "Lance";
                this.m_MyLance = go.GetComponent<AppointLance>();
                this.m_MyLance.transform.SetParent(this.unit.transform.GetChild(i));
                this.m_MyLance.transform.localPosition = new Vector3(0, 0, -1);
                // Zero local rotation keeps the lance aligned with the fire point whose up axis
                // the target ray uses.
                this.m_MyLance.transform.localEulerAngles = Vector3.zero;
                this.m_MyLance.Init(this.unit, this.attackInfo);
                break;
            }
        }
        this.playerId = this.unit.playerId;

        this.channel = -1;
        // channel stays -1 when the unit has no VSUnitAI component.
        if (unit.GetComponent<VSUnitAI>())
        {
            this.channel = unit.GetComponent<VSUnitAI>().channel;
        }
    }
}
