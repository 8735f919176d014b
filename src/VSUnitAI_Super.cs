using UnityEngine;

/// <summary>
/// AI of a super ship: it stops to fight whatever comes into range and summons its escorts while
/// doing so (VSUnitAI_Summoner's move). summonEnable tells the escorts (VSUnitAI_Attacker1) that it
/// is fighting, so they leave their formation and fight too.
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
        bool ret = base.CmdUpdate_VSMove(cmd, firstIn);
        if (!isOtherUnit)
        {
            summonEnable = m_AttackTargetUnit != null;
        }
        return ret;
    }
}
