/*
 * Summoning boss AI that locks onto and fires at a unit, base or turret while summoning, and
 * otherwise advances along y. It casts a guided missile skill 3 seconds after Init or Reinit, once
 * when the shield first stops working, and once when health first drops below a third.
 * summonEnable tells VSUnitAI_Attacker3 units whether to use their base movement or to follow in
 * formation.
 */
using UnityEngine;
using DG.Tweening;

public class VSUnitAI_BossH2 : VSUnitAI_Summoner
{
    /// <summary>
    /// True only after an update that found a target; VSUnitAI_Attacker3 reads it.
    /// </summary>
    public bool summonEnable = false;
    private Skill missileSkill;
    private bool shieldBroken;
    /// <summary>
    /// Set once curHp falls below unit.hp / 3, for example below 300 of 900, so that cast happens
    /// once per life; Init and Reinit reset it.
    /// </summary>
    private bool halfHp;

    public override void Init(SimpleUnitBase enemyBase, int player, int chl)
    {
        base.Init(enemyBase, player, chl);

        missileSkill = unit.skillList.Get("BossHGuideMissileCircle");

        shieldBroken = false;
        halfHp = false;

        DOVirtual.DelayedCall(3f, () =>
        {
            missileSkill.Cast();
        });

        // UnitGlow is set up only in Init; Reinit leaves the existing glow in place.
        GetComponent<UnitGlow>().Init(unit.faction);
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl)
    {
        base.Reinit(enemyBase, player, chl);

        missileSkill = unit.skillList.Get("BossHGuideMissileCircle");

        shieldBroken = false;
        halfHp = false;

        DOVirtual.DelayedCall(3f, () =>
        {
            missileSkill.Cast();
        });
    }

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        if (shieldBroken == false && unit.shield.IsWork() == false)
        {
            shieldBroken = true;
            missileSkill.Cast();
        }

        if (halfHp == false && unit.curHp < unit.hp / 3)
        {
            halfHp = true;
            missileSkill.Cast();
        }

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
