/*
 * Summoning boss AI that, outside its home zone, aims at, halts on and holds fire at a detected
 * unit, then the enemy base, then a turret, and summons while doing so. With no target, or while
 * at home, it clears summonEnable, releases fire and advances along y. From 5 seconds after Init
 * or Reinit, it casts the guided missile skill whenever the skill reports Ready.
 */
using UnityEngine;
using DG.Tweening;

public class VSUnitAI_BossH4 : VSUnitAI_Summoner
{
    public bool summonEnable = false;
    private Skill missileSkill;
    /// <summary>
    /// Stays false until the 5-second delayed call sets it; Init and Reinit reset it, so a reused
    /// unit waits the full delay again.
    /// </summary>
    private bool _enableCastSkill = false;

    public override void Init(SimpleUnitBase enemyBase, int player, int chl)
    {
        base.Init(enemyBase, player, chl);

        missileSkill = unit.skillList.Get("BossHGuideMissileCircle");
        _enableCastSkill = false;
        DOVirtual.DelayedCall(5f, () =>
        {
            _enableCastSkill = true;
        });

        GetComponent<UnitGlow>().Init(unit.faction);
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl)
    {
        base.Reinit(enemyBase, player, chl);

        missileSkill = unit.skillList.Get("BossHGuideMissileCircle");
        _enableCastSkill = false;
        DOVirtual.DelayedCall(5f, () =>
        {
            _enableCastSkill = true;
        });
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

        // This check runs before the target checks, so the missile is cast even at home or with
        // nothing to attack.
        if (_enableCastSkill && missileSkill.GetSkillState() == SkillState.Ready)
        {
            missileSkill.Cast();
        }

        if (!inHome)
        {
            m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
            if (m_AttackTargetUnit != null)
            {
                unit.AimTarget(m_AttackTargetUnit);
                unit.MoveTo(Vector3.zero);
                unit.Fire(FireControl.Hold);

                // summonEnable is true only on updates that found a target; each of the three
                // target cases sets it and summons before returning.
                summonEnable = true;
                _Summon();
                return true;
            }

            m_AttackTargetUnit = _CanAttckEnemyBase();
            if (m_AttackTargetUnit != null)
            {
                unit.AimTarget(m_AttackTargetUnit);
                unit.MoveTo(Vector3.zero);
                unit.Fire(FireControl.Hold);

                summonEnable = true;
                _Summon();
                return true;
            }

            m_AttackTargetUnit = _CanAttckEnemyTurret();
            if (m_AttackTargetUnit != null)
            {
                unit.AimTarget(m_AttackTargetUnit);
                unit.MoveTo(Vector3.zero);
                unit.Fire(FireControl.Hold);

                summonEnable = true;
                _Summon();
                return true;
            }

        }

        summonEnable = false;
        unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));
        unit.Fire(FireControl.Release);
        return true;    
    }
}
