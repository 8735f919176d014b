/*
 * Overrides the move command for a unit that, below half health, doubles its speed, plays its
 * drone effects and closes in on its target instead of standing to shoot. inRisk records whether
 * the speed bonus and effects are on, so they are added and removed in pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class VSUnitAI_Assassin : VSUnitAI
{
    private bool inRisk = false;

    private List<DroneEffect> effects = new List<DroneEffect>();

    private Vector3 _lastAttackPos = default(Vector3);

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        if (isOtherUnit) return true;

        // Drone effects are found anew on each command entry, taken from the first child of every
        // child whose name starts with "Drone". inRisk is reset, and a speed bonus still applied
        // from before is removed.
        if (firstIn)
        {
            //遍历得到指示器
            effects.Clear();
            for(int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).name.StartsWith("Drone"))
                {
                    effects.Add(transform.GetChild(i).GetChild(0).GetComponent<DroneEffect>());
                }
            }
            effects.ForEach(delegate(DroneEffect e) { e.Stop(); });
            if (inRisk)
            {
                unit.engine.moveSpeedBuffAdd -= unit.engine.moveSpeed;
            }
            inRisk = false;
        }

        // Example: with hp 1000, the unit enters risk once curHp drops below 500. Adding moveSpeed
        // to moveSpeedBuffAdd once, guarded by inRisk, doubles the speed; recovering to half
        // health or more takes the bonus away.
        if (unit.curHp < unit.hp * 0.5f)
        {            
            if (false==inRisk)
            {
                inRisk = true;
                effects.ForEach(delegate(DroneEffect e) { e.Play(); e.SetDurationFast(); });                
                unit.engine.moveSpeedBuffAdd += unit.engine.moveSpeed;//速率叠加x2
            }            
        }
        else
        {
            //感叹号没了
            if (inRisk)
            {
                inRisk = false;
                effects.ForEach(delegate(DroneEffect e) { e.Stop(); });
                unit.engine.moveSpeedBuffAdd -= unit.engine.moveSpeed;//速率还原
            }
        }

        // Unlike the base handler, this keeps detecting while the weapon is mid-attack, and
        // targetLocked follows the result even when it is null.
        m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
        unit.targetLocked = m_AttackTargetUnit;
        if (m_AttackTargetUnit != null)
        {
            if (!inRisk)
            {
                unit.AimTarget(m_AttackTargetUnit);
                unit.Fire(FireControl.Hold);
                unit.MoveTo(Vector3.zero);
            }
            else
            {
                // At risk, the unit keeps fire held with no aim. It stops once IsFrontOf(targetY,
                // -75) holds, meaning it is within 75 short of the target's y or past it;
                // otherwise it heads for a point built from the target's position.
                unit.AimTarget(null);
                unit.Fire(FireControl.Hold);

                if (this.IsFrontOf(m_AttackTargetUnit.position.y, -75f))
                {
                    unit.MoveTo(Vector3.zero);
                }
                else
                {
                    unit.MoveTo(CibaMath.Z(m_AttackTargetUnit.position, 1f));
                }
            }
        }
        else
        {
            // The base or turret is tried only when no unit is in range; with neither, the unit
            // advances along y to moveEndPosY.
            m_AttackTargetUnit = _CanAttckEnemyBaseOrTurret();            
            if (m_AttackTargetUnit != null)
            {
                unit.AimTarget(m_AttackTargetUnit);
                unit.MoveTo(Vector3.zero);
                unit.Fire(FireControl.Hold);
            }
            else
            {
                unit.MoveTo(new Vector3(this.unit.transform.position.x, this.moveEndPosY, 1f));
                unit.Fire(FireControl.Release);
                unit.AimTarget(null);
            }
        }

        return true;
    }
}
