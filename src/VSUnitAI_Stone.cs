using UnityEngine;

/// <summary>
/// AI of a drifting stone of the stone mission event: it crosses the middle of the field from the
/// left lane's side to the right lane's side, hitting nothing on purpose, and is freed at the far
/// side. Units in its way must shoot it down.
/// </summary>
public class VSUnitAI_Stone : VSUnitAI
{
    /// <summary>
    /// The stones start and end this far out beyond the outer lanes.
    /// </summary>
    const float laneFactor = 1.55f;
    const float arriveDistance = 20f;

    Vector3 _to;

    public override void Init(SimpleUnitBase enemyBase, int player, int chl)
    {
        base.Init(enemyBase, player, chl);
        _Start();
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl)
    {
        base.Reinit(enemyBase, player, chl);
        _Start();
    }

    void _Start()
    {
        Vector3 from = new Vector3(VSConst.battleVSmoveChannelPosX[0] * laneFactor, 0, 0);
        _to = new Vector3(VSConst.battleVSmoveChannelPosX[2] * laneFactor, 0, 0);
        unit.ResetPosition(from, (_to - from).normalized);
    }

    protected override bool CmdUpdate_Hold(Cmd cmd, bool firstIn)
    {
        if (!unit.isValid)
        {
            return true;
        }
        unit.Fire(FireControl.Release);
        Vector3 pos = unit.position;
        pos.z = 0;
        if ((pos - _to).sqrMagnitude < arriveDistance * arriveDistance)
        {
            unit.MoveTo(Vector3.zero);
            unit.Free();
            return true;
        }
        unit.MoveTo(new Vector3(_to.x, _to.y, 1f));
        return true;
    }
}
