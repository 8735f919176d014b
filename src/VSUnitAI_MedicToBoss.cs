using UnityEngine;

/// <summary>
/// AI of a medic that escorts a boss: it keeps within its range of the boss (its heal reaches the
/// boss from there) and fights what comes near. Once the boss is gone it moves on like a normal
/// unit.
/// </summary>
public class VSUnitAI_MedicToBoss : VSUnitAI
{
    Unit _boss;

    public void SetBoss(Unit boss)
    {
        _boss = boss;
    }

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        if (_boss == null || !_boss.isValid)
        {
            return base.CmdUpdate_VSMove(cmd, firstIn);
        }
        if (_weapon != null && _weapon.isInAttacking) return true;

        m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
        if (m_AttackTargetUnit != null)
        {
            unit.targetLocked = m_AttackTargetUnit;
            unit.AimTarget(m_AttackTargetUnit);
            unit.Fire(FireControl.Hold);
        }
        else
        {
            unit.targetLocked = null;
            unit.AimTarget(null);
            unit.Fire(FireControl.Release);
        }

        // Follows the boss while it is farther away than the medic's range.
        float keep = attackDistance + _boss.boundRadius + unit.boundRadius;
        if (keep > 0 && !CibaDir2D.DistanceLessThan(_boss.position, unit.position, keep))
        {
            unit.MoveTo(new Vector3(_boss.position.x, _boss.position.y, 1f));
        }
        else
        {
            unit.MoveTo(Vector3.zero);
        }
        return true;
    }
}
