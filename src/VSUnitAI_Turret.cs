using UnityEngine;

/// <summary>
/// AI of the turret on a base: it never moves and fires at the closest enemy of its lane in range.
/// The base's own hp bar stands for it, so it makes none.
/// </summary>
public class VSUnitAI_Turret : VSUnitAI
{
    public void Init(int player, int chl)
    {
        this.player = player;
        channel = chl;
        isOtherUnit = false;
        m_CmdChange = true;
        ClearCmd();
        m_AttackTargetUnit = null;
        _detectTimer = 0f;
    }

    protected override bool CmdUpdate_Hold(Cmd cmd, bool firstIn)
    {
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
        return true;
    }

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        return CmdUpdate_Hold(cmd, firstIn);
    }
}
