/*
 * Flies a summoned unit along a curved path around a point midway between its summoner and a goal,
 * firing at whatever it can reach, and later flies it back to be unsummoned. The goal is a random
 * y offset from the summoner's attack target, or 800 units from the summoner on the moveEndPosY
 * side when there is no target. The x offset, stretch and turn side are picked once on the
 * command's first frame and kept in fields. _arriveTop is cleared by Init and Reinit; once it is
 * set, losing the summoner's target ends the move command.
 */
using CibaUtils;

using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using UnityEngine.SceneManagement;
using System;

public class VSUnitAI_Craft : VSUnitAI_Summoned
{
    /// <summary>
    /// Command id that Awake maps to CmdUpdate_Return.
    /// </summary>
    public const int Return = 101;

    Vector3 _orign;
    float _xOffset;
    Vector3 _point;
    float _r;
    private float _destYOffset;
    private bool _arriveTop;
    bool buildPosLeftOrRight;

    protected override bool CmdUpdate_VSMove(VSUnitAI.Cmd cmd, bool firstIn)
    {
        if (_summoner == null || _summoner.unit == null)
        {
            return true;
        }
        if (_arriveTop)
        {
            if (_summoner.attackTargetUnit == null || !_summoner.attackTargetUnit.isValid)
            {
                return false;
            }
        }
        if (firstIn)
        {
            if (this.moveEndPosY > 0)
            {
                // The turn side depends on which side of the summoner the craft starts and on the
                // travel direction, so the arc bends away from the summoner.
                buildPosLeftOrRight = unit.position.x < _summoner.unit.position.x;
            }
            else
            {
                buildPosLeftOrRight = unit.position.x > _summoner.unit.position.x;
            }
            _xOffset = UnityEngine.Random.Range(-50f, 50f);
            // The sign flips with direction: with a positive moveEndPosY and a roll of 300, the
            // goal sits 300 units below the target.
            _destYOffset = UnityEngine.Random.Range(200f, 450f) * (this.moveEndPosY > 0 ? -1 : 1);//躲的方向
            _r = UnityEngine.Random.Range(2f, 3f);
            _arriveTop = false;
        }
        if (_summoner.attackTargetUnit == null || !_summoner.attackTargetUnit.isValid)
        {
            if (this.moveEndPosY > 0)
            {
                _point = _summoner.unit.position + new UnityEngine.Vector3(0f, 800f, 0f);
            }
            else
            {
                _point = _summoner.unit.position - new UnityEngine.Vector3(0f, 800f, 0f);
            }
        }
        else
        {
            _point = _summoner.attackTargetUnit.position + new UnityEngine.Vector3(0f, _destYOffset, 0f);
        }
        // The centre is rebuilt every frame, so the arc follows both the moving summoner and the
        // moving goal.
        _orign = (_point + _summoner.transform.position) / 2f + new UnityEngine.Vector3(_xOffset, 0f, 0f);
        UnityEngine.Vector3 dir = transform.position - _orign;
        dir.x *= _r;
        dir = dir.normalized;
        // Crossing the direction from the centre with (0,0,±1) gives a perpendicular, so the craft
        // circles the centre. For dir (1,0,0) and +z the heading is (0,-1,0); -z turns the other
        // way.
        UnityEngine.Vector3 top = UnityEngine.Vector3.Cross(dir, new UnityEngine.Vector3(0, 0, buildPosLeftOrRight ? 1 : -1));
        transform.up = top;
        transform.position = transform.position + transform.up * unit.engine.moveSpeed * UnityEngine.Time.deltaTime;
        // Targets are tried in order: a nearby unit, then the enemy base, then an enemy turret.
        // The local variable named unit below shadows the field, which is why this.unit is used.
        unit.targetLocked = m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
        if (m_AttackTargetUnit != null)
        {
            unit.AimTarget(m_AttackTargetUnit);
            unit.Fire(FireControl.Hold);
        }
        else
        {
            Unit unit;
            m_AttackTargetUnit = unit = _CanAttckEnemyBase();
            if (unit != null)
            {
                this.unit.AimTarget(m_AttackTargetUnit);
                this.unit.Fire(FireControl.Hold);
            }
            else if ((m_AttackTargetUnit = _CanAttckEnemyTurret()) != null)
            {
                this.unit.AimTarget(m_AttackTargetUnit);
                this.unit.Fire(FireControl.Hold);
            }
        }
        // Coming within 50 units of the goal's y marks the goal as reached; both branches keep the
        // command running.
        if (this.moveEndPosY > 0)
        {
            if (transform.position.y > _point.y - 50)
            {
                _arriveTop = true;
                return true;
            }
        }
        else if (this.moveEndPosY < 0)
        {
            if (transform.position.y < _point.y + 50)
            {
                _arriveTop = true;
            }
        }
        return true;
    }

    public override void Init(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_Summoner summoner)
    {
        base.Init(enemyBase, player, chl, summoner);
        _arriveTop = false;
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_Summoner summoner)
    {
        base.Reinit(enemyBase, player, chl, summoner);
        _arriveTop = false;
    }

    void Awake()
    {
        // Base setup runs first, then Return is added to the command table.
        base.Awake();
        m_CmdList.Add(Return, CmdUpdate_Return);
    }

    protected bool CmdUpdate_Return(VSUnitAI.Cmd cmd, bool firstIn)
    {
        // With no summoner there is nothing to return to, so the command ends.
        if (_summoner == null || _summoner.unit == null)
        {
            return false;
        }
        UnityEngine.Vector3 pos = transform.position;
        Vector3 summonerPos = _summoner.transform.position;
        UnityEngine.Vector3 dir = _summoner.transform.position - transform.position;
        dir.z = 0;
        // This compares planar squared distance with the squared radius. With a boundRadius of 40,
        // the craft is unsummoned once it is within 40 units (1600 squared).
        if (dir.sqrMagnitude < _summoner.unit.boundRadius * _summoner.unit.boundRadius)
        {
            _summoner.skill.Unsummon(unit);
            return false;
        }
        else
        {
            // Otherwise the craft turns toward the summoner at rotateSpeed and advances along its
            // new heading this frame.
            VSUtils.RotateToDir(dir, transform, unit.engine.rotateSpeed);
            transform.position = transform.position + transform.up * unit.engine.moveSpeed * UnityEngine.Time.deltaTime;
            return true;
        }
    }
}
