using UnityEngine;

/// <summary>
/// AI of a unit summoned by a VSUnitAI_Summoner (escorts, crafts). It knows its summoner; its own
/// movement is the normal lane movement, at its own speed once the summoner is gone.
/// </summary>
public class VSUnitAI_Summoned : VSUnitAI
{
    protected VSUnitAI_Summoner _summoner;

    public virtual void Init(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_Summoner summoner)
    {
        base.Init(enemyBase, player, chl);
        _summoner = summoner;
    }

    public virtual void Reinit(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_Summoner summoner)
    {
        base.Reinit(enemyBase, player, chl);
        _summoner = summoner;
    }

    /// <summary>
    /// A summoner that died or was freed is dropped, together with any speed matching to it.
    /// </summary>
    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        if (_summoner != null && (_summoner.unit == null || !_summoner.unit.isValid))
        {
            _summoner = null;
            unit.engine.moveSpeedBuffAdd = 0f;
        }
        return base.CmdUpdate_VSMove(cmd, firstIn);
    }
}
