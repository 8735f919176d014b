using UnityEngine;

/// <summary>
/// AI of a drifting stone of the stone mission event: it crosses the field on the line the event
/// gives it, hitting nothing on purpose, and is freed at the far end. Units in its way must shoot
/// it down.
/// </summary>
public class VSUnitAI_Stone : VSUnitAI
{
    const float arriveDistance = 20f;

    Vector3 _to;

    public void SetStone(Vector3 from, Vector3 to)
    {
        _to = to;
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
