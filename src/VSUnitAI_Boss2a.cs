/*
 * Summoning boss AI that summons during the first 3 seconds of every 8-second cycle. Once outside
 * its home zone it halts and holds fire on a detected unit. Otherwise it advances along y only
 * until it passes y -300 when moving up, or 300 when moving down. It shares
 * VSUnitAI_Boss.bossCount and the boss-in and boss-out notices with the other boss AIs.
 */
using DG.Tweening;
using UnityEngine;

public class VSUnitAI_Boss2a : VSUnitAI_Summoner
{
    /// <summary>
    /// Cycle clock in seconds, which Mathf.Repeat wraps into [0, 8); 7.9 plus a 0.2 frame gives 0.1
    /// and opens the next summon window.
    /// </summary>
    public float t1 = 0f;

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
        t1 = Mathf.Repeat(t1 + Time.deltaTime, 8f);
        if (t1 < 3)
        {
            _Summon();
        }

        // This is the holding line: moving up, the boss stops once y exceeds -300; moving down,
        // once y drops below 300.
        float halfGap = moveEndPosY > 0 ? -300f : 300f;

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
                unit.Fire(FireControl.Hold);
                return true;
            }
        }

        if (moveEndPosY > 0)
        {
            if (unit.transform.position.y > halfGap)
            {
                unit.MoveTo(Vector3.zero);
            }
            else
            {
                unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));
            }
        }
        else if (moveEndPosY < 0)
        {
            if (unit.transform.position.y < halfGap)
            {
                unit.MoveTo(Vector3.zero);
            }
            else
            {
                unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));
            }
        }
        else
        {
            unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));
        }
        // Fire is released on every path that did not already return with a target.
        unit.Fire(FireControl.Release);
        return true;
    }
}
