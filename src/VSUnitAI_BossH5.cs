/*
 * Boss AI that, once outside its home zone, locks, aims and fires at a detected unit, or failing
 * that the enemy base or a turret, and halts there. Otherwise it clears its target, releases fire
 * and advances along y. While its weapon is mid-attack it keeps firing in place and skips
 * targeting.
 */
using UnityEngine;

public class VSUnitAI_BossH5 : VSUnitAI
{
    public override void Init(SimpleUnitBase enemyBase, int player, int chl)
    {
        base.Init(enemyBase, player, chl);

        // The glow is set up only in Init; Reinit keeps it.
        GetComponent<UnitGlow>().Init(unit.faction);
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl)
    {
        base.Reinit(enemyBase, player, chl);
    }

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

        // This check comes before the home test is used, so an attack in progress is held even
        // inside the home zone.
        if (_weapon.isInAttacking)
        {
            unit.Fire(FireControl.Hold);
            unit.MoveTo(Vector3.zero);

            return true;
        }

        if (!inHome)
        {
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
