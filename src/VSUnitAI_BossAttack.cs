/*
 * Variant of VSUnitAI_Boss with the same home-zone test and target order, which also drives the
 * weapon. Fire is held while halted on a target and released while advancing to moveEndPosY.
 */
using DG.Tweening;
using UnityEngine;

public class VSUnitAI_BossAttack : VSUnitAI_Boss
{
    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        bool inHome = false;
        if (moveEndPosY > 0 && unit.position.y < -VSConst.battleVSStartPosY + 100f)
        {
            inHome = true;
        }
        else if (moveEndPosY < 0 && unit.position.y > VSConst.battleVSStartPosY - 100f)
        {
            inHome = true;
        }

        // Outside home, the first match among a detected unit, the enemy base and a turret ends
        // the update; inside home none of them are checked.
        if (!inHome)
        {
            m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
            if (m_AttackTargetUnit != null)
            {
                unit.MoveTo(Vector3.zero);
                unit.Fire(FireControl.Hold);
                return true;
            }

            m_AttackTargetUnit = _CanAttckEnemyBase();
            if (m_AttackTargetUnit != null)
            {
                unit.MoveTo(Vector3.zero);
                unit.Fire(FireControl.Hold);
                return true;
            }

            m_AttackTargetUnit = _CanAttckEnemyTurret();
            if (m_AttackTargetUnit != null)
            {
                unit.MoveTo(Vector3.zero);
                unit.Fire(FireControl.Hold);
                return true;
            }
        }

        unit.Fire(FireControl.Release);
        unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));
        return true;
    }
}
