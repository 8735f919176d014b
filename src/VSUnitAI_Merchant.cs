using System;
using UnityEngine;

/// <summary>
/// AI of a merchant ship of a mission event: it crosses the field from one point to another
/// without fighting. Getting through calls onArrive and frees the unit; being killed on the way
/// calls onDead. Each is called once.
/// </summary>
public class VSUnitAI_Merchant : VSUnitAI
{
    /// <summary>
    /// Distance to the end point that counts as arrived.
    /// </summary>
    const float arriveDistance = 20f;

    Vector3 _to;
    Action _onArrive;
    Action _onDead;
    bool _running;

    public void SetMerchant(Vector3 from, Vector3 to, Action onArrive, Action onDead)
    {
        _to = to;
        _to.z = 0;
        _onArrive = onArrive;
        _onDead = onDead;
        Vector3 dir = _to - from;
        dir.z = 0;
        unit.ResetPosition(from, dir.normalized);
        _running = true;
    }

    /// <summary>
    /// An other unit runs Hold every frame (its queue stays empty): this is the crossing.
    /// </summary>
    protected override bool CmdUpdate_Hold(Cmd cmd, bool firstIn)
    {
        if (!_running)
        {
            return true;
        }
        if (unit.state == UnitState.Dying || unit.state == UnitState.Free)
        {
            _running = false;
            if (_onDead != null)
            {
                _onDead();
            }
            return true;
        }

        unit.Fire(FireControl.Release);
        Vector3 pos = unit.position;
        pos.z = 0;
        if ((pos - _to).sqrMagnitude < arriveDistance * arriveDistance)
        {
            _running = false;
            unit.MoveTo(Vector3.zero);
            if (_onArrive != null)
            {
                _onArrive();
            }
            unit.Free();
            return true;
        }
        unit.MoveTo(new Vector3(_to.x, _to.y, 1f));
        return true;
    }
}
