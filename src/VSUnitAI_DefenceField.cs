/*
 * Drives a shield unit forward at its own x toward moveEndPosY and halts it while something is in
 * reach. When no nearby unit is found but the enemy base or turret is reachable, the unit is
 * marked as arrived. It then stands for timer seconds before its hp is set to zero. It also dies
 * as soon as its shield stops working.
 */
using UnityEngine;

/// <summary>
/// 扇形防护罩的ai
/// </summary>
[RequireComponent(typeof(Unit))]
public class VSUnitAI_DefenceField : VSUnitAI
{
    bool arrive;
    float timer = 3;//到达战线后持续时间，给用户一个应用舞台的机会
    GameObject defenceFieldSprite;

    void Awake()
    {
        // Requires a child named DefenceFieldSprite; without it, this lookup throws.
        defenceFieldSprite = transform.Find("DefenceFieldSprite").gameObject;
        base.Awake();
    }

    public void InitDefenceField(float lifeTimeAfterArrive)
    {
        arrive = false;
        timer = lifeTimeAfterArrive;
        defenceFieldSprite.SetActive(true);
    }

    protected override bool CmdUpdate_VSMove(VSUnitAI.Cmd cmd, bool firstIn)
    {
        if (isOtherUnit)
        {
            return true;
        }
        if (unit.shield != null && !unit.shield.IsWork())
        {
            unit.curHp = 0;
            defenceFieldSprite.SetActive(false);
            return true;
        }
        if (arrive)
        {
            unit.MoveTo(Vector3.zero);
            // The countdown starts once the unit has arrived: with a timer of 3, hp drops to zero
            // after about three seconds.
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                unit.curHp = 0;
            }
            return false;
        }
        m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
        if (m_AttackTargetUnit == null)
        {
            m_AttackTargetUnit = _CanAttckEnemyBaseOrTurret();
            if (m_AttackTargetUnit != null)
            {
                arrive = true;
            }
        }
        if (m_AttackTargetUnit != null)
        {
            unit.MoveTo(Vector3.zero);
        }
        else
        {
            unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));
        }
        return true;
    }
}
