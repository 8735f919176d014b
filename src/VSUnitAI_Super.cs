using UnityEngine;

/// <summary>
/// AI of a super ship: it stops to fight whatever comes into range and summons its escorts while
/// doing so. summonEnable tells the escorts (VSUnitAI_Attacker1) that it is fighting, so they
/// leave their formation and fight too.
/// </summary>
public class VSUnitAI_Super : VSUnitAI_Summoner
{
    public bool summonEnable = false;

    public override void Init(SimpleUnitBase enemyBase, int player, int chl)
    {
        base.Init(enemyBase, player, chl);
        summonEnable = false;
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl)
    {
        base.Reinit(enemyBase, player, chl);
        summonEnable = false;
    }

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        if (isOtherUnit) return true;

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

            summonEnable = true;
            _Summon();
        }
        else
        {
            unit.targetLocked = null;
            unit.AimTarget(null);
            unit.Fire(FireControl.Release);
            unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));

            summonEnable = false;
        }
        return true;
    }
}
