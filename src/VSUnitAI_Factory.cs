/*
 * Summoner that stops and summons while it has something to attack: a nearby unit first, then the
 * enemy base, then a turret. Otherwise it releases fire, clears its aim and advances to
 * moveEndPosY at its own x. The summon skill is looked up in Init before base setup runs.
 */
using CibaUtils;
using UnityEngine;

/// <summary>
/// 工厂
/// 注意警戒范围和攻击范围参数
/// </summary>
public class VSUnitAI_Factory:VSUnitAI_Summoner
{
    public SkillSummonUnit skill;

    public override void Init(SimpleUnitBase enemyBase, int player, int chl)
    {
        skill = GetComponent<Unit>().skillList.GetLike("Summon") as SkillSummonUnit;
        base.Init(enemyBase, player, chl);
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl)
    {
        base.Reinit(enemyBase, player, chl);
    }

    protected override bool CmdUpdate_VSMove(VSUnitAI.Cmd cmd, bool firstIn)
    {
        // Every branch that finds a target summons first, then stops and holds fire.
        m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
        if (m_AttackTargetUnit != null)
        {//优先攻击周围的兵
            _Summon();
            unit.AimTarget(m_AttackTargetUnit);
            unit.MoveTo(Vector3.zero);
            unit.Fire(FireControl.Hold);
            return true;
        }
        else if ((m_AttackTargetUnit = _CanAttckEnemyBase()) != null)
        {
            _Summon();
            unit.MoveTo(Vector3.zero);
            unit.Fire(FireControl.Hold);
            return true;
        }
        else if ((m_AttackTargetUnit = _CanAttckEnemyTurret()) != null)
        {
            _Summon();
            unit.MoveTo(Vector3.zero);
            unit.Fire(FireControl.Hold);
            return true;
        }
        unit.Fire(FireControl.Release);
        unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1));
        unit.AimTarget(null);
        return true;
    }
    protected override void _Summon()
    {
        if (player == 0)
        {
            VS2PlayerBuilding vb;
            if (player == 0)
            {
                vb = VS2BattleMain.instance.player0Building;
            }
            else
            {
                vb = VS2BattleMain.instance.enemy1Building;
            }
            // Player 0 pays build points and is charged only when Summon reports success. For
            // example, 30 points and a cost of 20 leave 10, and a later call with 10 points
            // summons nothing.
            if (vb.point >= skill.buildPointCast)
            {
                var res = skill.Summon();
                if (res)
                {
                    vb.point -= skill.buildPointCast;
                }
            }
        }
        else
        {
            // Other players summon with no point check.
            skill.Summon();
        }
    }
}
