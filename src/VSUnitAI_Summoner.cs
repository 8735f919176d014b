using UnityEngine;

/// <summary>
/// AI of a unit that summons others through its SkillSummonUnit (carriers, factories, some
/// bosses). It moves like a normal unit and summons while it is engaging a target.
/// </summary>
public class VSUnitAI_Summoner : VSUnitAI
{
    public SkillSummonUnit skill;

    public override void Init(SimpleUnitBase enemyBase, int player, int chl)
    {
        skill = unit.skillList.GetLike("Summon") as SkillSummonUnit;
        base.Init(enemyBase, player, chl);
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl)
    {
        skill = unit.skillList.GetLike("Summon") as SkillSummonUnit;
        base.Reinit(enemyBase, player, chl);
    }

    /// <summary>
    /// One summon attempt; the skill decides whether a unit comes out (charges, cooldown).
    /// </summary>
    protected virtual void _Summon()
    {
        if (skill != null)
        {
            skill.Summon();
        }
    }

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        bool ret = base.CmdUpdate_VSMove(cmd, firstIn);
        if (!isOtherUnit && m_AttackTargetUnit != null)
        {
            _Summon();
        }
        return ret;
    }
}
