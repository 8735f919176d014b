/*
 * Boss AI that, outside its home zone, halts on a detected unit, then the enemy base, then a
 * turret, and holds fire at it. With nothing to attack it advances only to y -300 when moving up,
 * or to 300 otherwise, and this method never releases fire. It shares VSUnitAI_Boss.bossCount and
 * the boss-in and boss-out notices.
 */
using DG.Tweening;
using UnityEngine;

public class VSUnitAI_Boss4a : VSUnitAI
{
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

        // A moveEndPosY of 0 also yields 300, so such a boss heads for y 300.
        float halfGap = moveEndPosY > 0 ? -300f : 300f;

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

        // With no target, the destination is this holding line rather than moveEndPosY.
        unit.MoveTo(new Vector3(unit.transform.position.x, halfGap, 1f));
        return true;
    }
}
