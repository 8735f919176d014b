/*
 * Carrier AI that summons through its skill and sends command 101 to each new craft. It summons
 * only while it has a detected unit, base or turret to stop at; otherwise it clears its lock and
 * advances along y.
 */
using UnityEngine;

public class VSUnitAI_Carrier : VSUnitAI_Summoner
{
    #region AI1

    protected override void _Summon()
    {
        Unit _unit = this.skill.Summon();
        if (_unit != null)
        {
            // The summoned unit must carry a VSUnitAI_Craft component; otherwise GetComponent
            // returns null and this call throws.
            _unit.GetComponent<VSUnitAI_Craft>().PushCmd(101, 0);
        }
    }

    #endregion AI1

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        if (isOtherUnit)
        {
            return true;
        }

        #region AI1

        m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
        if (m_AttackTargetUnit == null)
        {
            m_AttackTargetUnit = _CanAttckEnemyBaseOrTurret();
        }

        if (m_AttackTargetUnit != null)
        {
            _Summon();

            unit.targetLocked = m_AttackTargetUnit;
            unit.MoveTo(Vector3.zero);
        }
        else
        {
            unit.targetLocked = null;

            unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));
        }

        #endregion AI1

        return true;
    }
}
