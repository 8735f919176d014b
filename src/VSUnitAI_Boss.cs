/*
 * Boss AI that moves a unit straight along y toward moveEndPosY and stops when it finds something
 * to attack. It also keeps the shared boss counter and the boss-in and boss-out notices in step
 * with enabling and disabling the component.
 */
using DG.Tweening;
using UnityEngine;

public class VSUnitAI_Boss : VSUnitAI
{
    /// <summary>
    /// VSUnitAI_Boss2a, Boss3a and Boss4a change this counter as well, each incrementing it in
    /// OnEnable and decrementing it in OnDisable.
    /// </summary>
    public static int bossCount = 0;

    private void OnEnable()
    {
        ++bossCount;
        VSAudioPlayer.BossIn();
        VS2BattleMain.instance.BossIn();
    }

    private void OnDisable()
    {
        --bossCount;
        VSAudioPlayer.BossOut();
        if (VS2BattleMain.instance != null)
        {
            VS2BattleMain.instance.BossOut();
        }
    }

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        // inHome is true within 100 units of the unit's own start line; with a battleVSStartPosY
        // of 900, a boss moving up is home below y -800, and no targets are sought there.
        bool inHome = false;
        if (moveEndPosY > 0 && unit.position.y < -VSConst.battleVSStartPosY + 100f)
        {
            inHome = true;
        }
        else if (moveEndPosY < 0 && unit.position.y > VSConst.battleVSStartPosY - 100f)
        {
            inHome = true;
        }

        if (!inHome)
        {
            m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
            if (m_AttackTargetUnit != null)
            {
                unit.MoveTo(Vector3.zero);
                return true;
            }

            m_AttackTargetUnit = _CanAttckEnemyBase();
            if (m_AttackTargetUnit != null)
            {
                unit.MoveTo(Vector3.zero);
                return true;
            }

            m_AttackTargetUnit = _CanAttckEnemyTurret();
            if (m_AttackTargetUnit != null)
            {
                unit.MoveTo(Vector3.zero);
                return true;
            }
        }

        unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));
        return true;
    }


}
