/*
 * Older craft AI launched from a carrier, with two commands. Forward (101) curves the craft around
 * a point midway between its carrier and a goal near the carrier's attack target, firing on the
 * way. Return (102) flies the craft back until it is inside the carrier's bound radius, then
 * passes it to _carrier.CraftReturn. Init and Reinit store the carrier before base setup and clear
 * _arriveTop. The turn side comes from the sign of cmd.targetPos.z, and reaching the goal is
 * judged against cmd.targetPos.y.
 */
using CibaUtils;

using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using UnityEngine.SceneManagement;

public class VSUnitAI_CraftOld : VSUnitAI
{
    public const int Forward = 101;
    public const int Return = 102;

    /// <summary>
    /// This stays null until Init or Reinit; while there is no carrier, Forward keeps running
    /// without moving the craft.
    /// </summary>
    VSUnitAI_CarrierOld _carrier = null;

    //飞机控制
    float _timer;

    //2.0飞法的参数
    Vector3 _orign, _point;
    float _xOffset;
    float _r;

    private bool _arriveTop;
    /// <summary>
    /// Set while the carrier has no target yet, so that goal selection is retried on later frames.
    /// </summary>
    private bool _needGoal;

    public void Init(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_CarrierOld carrier)
    {
        _carrier = carrier;
        base.Init(enemyBase, player, chl);
        _arriveTop = false;
    }

    public void Reinit(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_CarrierOld carrier)
    {
        _carrier = carrier;
        base.Reinit(enemyBase, player, chl);
        _arriveTop = false;
    }

    void Awake()
    {
        unit = GetComponent<Unit>();
        // unit is looked up here directly, and both command ids are mapped to their handlers.
        m_CmdList.Add(Forward, CmdUpdate_Forward);
        m_CmdList.Add(Return, CmdUpdate_Return);
        m_CmdChange = true;
    }

    protected bool CmdUpdate_Forward(VSUnitAI.Cmd cmd, bool firstIn)
    {
        if (_carrier == null || _carrier.unit == null)
        {
            return true;
        }
        // Once the goal has been reached, losing the carrier's target ends the command.
        if (_arriveTop)
        {
            if (_carrier.attackTargetUnit == null)
            {
                return false;
            }
        }
        if (firstIn || _needGoal)
        {
            if (_carrier.attackTargetUnit == null)
            {//战机刚刚生成，敌方基地不存在（那就直接飞过去，不需要更改方向）
                transform.position = transform.position + transform.up * unit.engine.moveSpeed * UnityEngine.Time.deltaTime;
                _needGoal = true;
                return true;
            }
            _needGoal = false;
            // The goal lies 200 to 350 units beyond the target in the travel direction. For
            // example, target y 1000, a roll of 300 and a positive moveEndPosY give a goal y of
            // 1300.
            float off = UnityEngine.Random.Range(200f, 350f);
            _point = _carrier.attackTargetUnit.transform.position + new UnityEngine.Vector3(0f,
                this.moveEndPosY > 0 ? off : -off, 0f);//以对方为基准
            _xOffset = UnityEngine.Random.Range(-50f, 50f);
            _r = UnityEngine.Random.Range(2f, 3f);
            // True on the first frame; a goal picked on a later frame leaves this flag as it is.
            if (firstIn)
            {
                _arriveTop = false;
            }
        }
        if (_carrier.attackTargetUnit != null)
        {
            // If the target has drifted more than 500 units in y from the goal, only the goal's y
            // is re-rolled; the x offset and stretch are kept.
            if (UnityEngine.Mathf.Abs(_carrier.attackTargetUnit.transform.position.y - _point.y) > 500)
            {
                float off = UnityEngine.Random.Range(200f, 350f);
                _point = _carrier.attackTargetUnit.transform.position + new UnityEngine.Vector3(0f,
                    this.moveEndPosY > 0 ? off : -off, 0f);//以对方为基准
            }
        }


        _orign = (_point + _carrier.transform.position) / 2f + new UnityEngine.Vector3(_xOffset, 0f, 0f);
        UnityEngine.Vector3 dir = transform.position - _orign;
        dir.x *= _r;
        dir = dir.normalized;
        // The sign of cmd.targetPos.z picks the turn side, and the cross product gives a heading
        // perpendicular to the direction from the centre.
        UnityEngine.Vector3 top = UnityEngine.Vector3.Cross(dir, new UnityEngine.Vector3(0, 0, cmd.targetPos.z));
        transform.up = top;
        transform.position = transform.position + transform.up * unit.engine.moveSpeed * UnityEngine.Time.deltaTime;

        // Fire is held without an aim call. The local variable named unit below shadows the field.
        unit.targetLocked = m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
        //优先攻击周围的兵
        if (m_AttackTargetUnit != null)
        {
            unit.Fire(FireControl.Hold);
        }
        else
        {
            Unit unit;
            m_AttackTargetUnit = unit = _CanAttckEnemyBase();
            if (unit != null)
            {
                this.unit.Fire(FireControl.Hold);
            }
            else if ((m_AttackTargetUnit = _CanAttckEnemyTurret()) != null)
            {
                this.unit.Fire(FireControl.Hold);
            }
        }
        // Reaching the goal is judged against cmd.targetPos.y, not _point; either way the command
        // keeps running.
        if (this.moveEndPosY > 0)
        {
            if (transform.position.y > cmd.targetPos.y)
            {
                _arriveTop = true;
                return true;
            }
        }
        else if (this.moveEndPosY < 0)
        {
            if (transform.position.y < cmd.targetPos.y)
            {
                _arriveTop = true;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks arrival only. It returns true after handing the craft to the carrier when the craft
    /// is within the carrier's bound radius, and false when the craft is farther away or the
    /// carrier is missing. It never moves the craft.
    /// </summary>
    private bool _Return()
    {
        if (_carrier == null || _carrier.unit == null)
        {//母舰没生成，默认敌方母舰就没出，那战机继续待在原地，让战机玩耍一会
            return false;
        }

        UnityEngine.Vector3 pos = transform.position;
        UnityEngine.Vector3 carrierPos = _carrier.transform.position;
        UnityEngine.Vector3 dir = _carrier.transform.position - transform.position;
        dir.z = 0;
        if (dir.sqrMagnitude < _carrier.unit.boundRadius * _carrier.unit.boundRadius)
        {
            _carrier.CraftReturn(unit);
            return true;//设个完成符
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Unlike _Return, this ends the command if the carrier is gone.
    /// </summary>
    protected bool CmdUpdate_Return(VSUnitAI.Cmd cmd, bool firstIn)
    {
        if (_carrier == null || _carrier.unit == null)
        {
            return false;
        }
        UnityEngine.Vector3 pos = transform.position;
        UnityEngine.Vector3 carrierPos = _carrier.transform.position;
        UnityEngine.Vector3 dir = _carrier.transform.position - transform.position;
        dir.z = 0;
        // Using squared planar distance avoids a square root. Once the craft is inside, the
        // carrier takes it and returning false ends the command.
        if (dir.sqrMagnitude < _carrier.unit.boundRadius * _carrier.unit.boundRadius)
        {
            _carrier.CraftReturn(unit);
            return false;
        }
        else
        {
            // Each frame the craft turns toward the carrier at rotateSpeed and moves along the
            // resulting heading.
            VSUtils.RotateToDir(dir, transform, unit.engine.rotateSpeed);
            transform.position = transform.position + transform.up * unit.engine.moveSpeed * UnityEngine.Time.deltaTime;
            return true;
        }
    }

    /// <summary>
    /// 战机直接攻击敌方基地，如果防止在起飞距离就攻击敌方基地，那会使敌方新空情况下又除掉一个母舰
    /// </summary>
    /// <returns></returns>
    protected bool _TryToAttckEnemyBase()
    {
        // factor is the widened search range; for example, an attackDistance of 300 and a
        // searchDisFactor of 1.5 give 450.
        float factor = attackDistance * searchDisFactor;
        bool attack = false;
        if (enemyBase.turret == null)
        {
            //没有炮塔保护能攻击到在飞机起飞距离的敌方基地（那么可以越过在飞机升空距离直接攻击基地）
            if (this.moveEndPosY > 0)
            {
                // Without a turret, the craft engages once its y passes moveEndPosY - factor + 20.
                // With moveEndPosY 2000 and factor 450 that means above 1570; the negative side is
                // mirrored.
                if (unit.transform.position.y > this.moveEndPosY - factor + 20)
                {
                    attack = true;
                }
            }
            else
            {
                if (unit.transform.position.y < this.moveEndPosY + factor - 20)
                {
                    attack = true;
                }
            }
            // Engaging aims along the travel axis, holds fire, stops movement and locks the enemy
            // base as the target.
            if (attack)
            {
                if (moveEndPosY > 0)
                {
                    unit.AimTo(VSUtils.Z1(UnityEngine.Vector3.up));
                }
                else
                {
                    unit.AimTo(VSUtils.Z1(UnityEngine.Vector3.down));
                }
                unit.Fire(FireControl.Hold);
                unit.MoveTo(UnityEngine.Vector3.zero);
                unit.targetLocked = enemyBase;
            }
        }
        else
        {//并不一定是炮台，有可能是飞机，要区分是飞机还是炮塔，飞机有可能越过了界限，直接打基地时要制定规则
            UnityEngine.Vector3 vec = enemyBase.turret.transform.position - unit.transform.position;
            vec.z = 0;
            float vecSqrMagnitude = vec.sqrMagnitude;
            // A turret inside the widened range is engaged at once. Within plain attackDistance it
            // is engaged only while the unit's main frame reports that it is blocked. The result
            // tells the caller whether anything was engaged this frame.
            if (vecSqrMagnitude < factor * factor)
            {
                unit.targetLocked = enemyBase.turret;
                unit.AimTarget(unit.targetLocked);
                unit.Fire(FireControl.Hold);
                unit.MoveTo(UnityEngine.Vector3.zero);
                attack = true;
            }
            else if (unit.mainFrame.isBlocked && vecSqrMagnitude < attackDistance * attackDistance)
            {//防空母舰可对没有越过边界的魔法阵或者飞机，必须地方基地被摧毁了，才能越过边界攻击
                unit.targetLocked = enemyBase.turret;
                unit.AimTarget(unit.targetLocked);
                unit.Fire(FireControl.Hold);
                unit.MoveTo(UnityEngine.Vector3.zero);
                attack = true;
            }
        }
        return attack;
    }
}
