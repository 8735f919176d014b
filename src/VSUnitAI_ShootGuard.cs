using UnityEngine;

/// <summary>
/// AI of the guard that the ShootGuard base skill drops on the field: it holds its drop point,
/// fires at enemies of its lane in range, and is freed when its life time is over.
/// </summary>
public class VSUnitAI_ShootGuard : VSUnitAI
{
    float _lifeTimer;
    bool _timed;

    public void InitShootGuard(float lifeDuration)
    {
        _lifeTimer = lifeDuration;
        _timed = true;
    }

    protected override bool CmdUpdate_VSEnter(Cmd cmd, bool firstIn)
    {
        unit.Valid();
        isEntered = true;
        return false;
    }

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        return CmdUpdate_Hold(cmd, firstIn);
    }

    protected override bool CmdUpdate_Hold(Cmd cmd, bool firstIn)
    {
        if (_timed && unit.isValid)
        {
            _lifeTimer -= Time.deltaTime;
            if (_lifeTimer <= 0f)
            {
                _timed = false;
                unit.MoveTo(Vector3.zero);
                unit.Fire(FireControl.Release);
                unit.Free();
                return true;
            }
        }
        return base.CmdUpdate_Hold(cmd, firstIn);
    }
}
