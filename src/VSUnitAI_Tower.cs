using UnityEngine;

/// <summary>
/// AI of a defence tower placed by a mission event: it stays where it was put and fires at enemies
/// of its lane that come into range.
/// </summary>
public class VSUnitAI_Tower : VSUnitAI
{
    /// <summary>
    /// side is the owning player; the tower guards lane chl against the other player.
    /// </summary>
    public void Init(int side, int chl)
    {
        Init(VS2BattleMain.instance.baseHulls[1 - side].unitBase[chl], side, chl);
    }

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        return CmdUpdate_Hold(cmd, firstIn);
    }

    protected override bool CmdUpdate_VSEnter(Cmd cmd, bool firstIn)
    {
        unit.Valid();
        return false;
    }
}
