/*
 * Summoning boss AI that summons on every update. It then locks, aims and holds fire on a detected
 * unit, or failing that the enemy base or a turret, and halts there. With no target it clears the
 * lock and aim, releases fire and advances along y.
 */
using UnityEngine;

public class VSUnitAI_BossH1 : VSUnitAI_Summoner
{
    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        // For isOtherUnit the method does nothing and still returns true.
        if (isOtherUnit)
        {
            return true;
        }

        _Summon();

        m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
        if (m_AttackTargetUnit == null)
        {
            m_AttackTargetUnit = _CanAttckEnemyBaseOrTurret();
        }

        if (m_AttackTargetUnit != null)
        {
            unit.targetLocked = m_AttackTargetUnit;
            unit.AimTarget(m_AttackTargetUnit);
            unit.Fire(FireControl.Hold);
            unit.MoveTo(Vector3.zero);
        }
        else
        {
            unit.targetLocked = null;
            unit.AimTarget(null);
            unit.Fire(FireControl.Release);
            unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));
        }

        return true;
    }
}
