/*
 * Boss AI that, outside its home zone, halts and holds fire on a detected unit, then the enemy
 * base, then a turret, in that order. With nothing to attack it releases fire and advances to a
 * point 1125 units beyond where the move command began. It shares VSUnitAI_Boss.bossCount and the
 * boss-in and boss-out notices with the other boss AIs.
 */
using DG.Tweening;
using UnityEngine;

public class VSUnitAI_Boss3a : VSUnitAI
{
    /// <summary>
    /// Destination y, set when the move command first runs and kept for the updates that follow.
    /// </summary>
    private float _dst;

    private void OnEnable()
    {
        ++VSUnitAI_Boss.bossCount;
        VSAudioPlayer.BossIn();
        VS2BattleMain.instance.BossIn();
    }

    private void OnDisable()
    {
        --VSUnitAI_Boss.bossCount;
        VSAudioPlayer.BossOut();
        if (VS2BattleMain.instance != null)
        {
            VS2BattleMain.instance.BossOut();
        }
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

        if(firstIn)
        {
            // Starting at y -900 and moving up gives _dst 225; starting at 900 and moving down
            // gives -225.
            _dst = moveEndPosY > 0 ? unit.position.y + 1125f : unit.position.y - 1125f;
        }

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
        unit.MoveTo(new Vector3(unit.transform.position.x, _dst, 1f));
        return true;
    }
}
