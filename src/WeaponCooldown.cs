/*
 * Fires once and then waits a fixed cooldown: Ready, a successful FireImp, then Cooldown for
 * _fireCooldown seconds, then Ready again. The subclass sets _fireCooldown. Dps is attackCount
 * times damage over duration, e.g. 2 × 10 / 4 = 5.
 */
using CibaLibs;
using UnityEngine;

public abstract class WeaponCooldown : Weapon
{
    protected float _fireCooldown;
    protected float _fireCDTimer;
    protected SkillState _state;

    public override bool isInAttacking { get { return false; } }

    public override float dps
    {
        get
        {
            return attackCount * _attackInfo.damage / _attackInfo.duration;
            
        }
    }
    public override bool isFireReady
    {
        get
        {
            return _fireCDTimer <= 0;
        }
    }
    public override AttackMode attackMode { get { return AttackMode.Cooldown; } }

    public override int attackCountChar { get { return 0; } }

    protected override void Awake()
    {
        base.Awake();
        _attackInfo.damageMode = DamageMode.Normal;
    }
    protected override void _UpdateFire()
    {
        // Ready is set only when the countdown ends, so the next shot comes no earlier than the
        // following frame.
        if (_state == SkillState.Cooldown)
        {
            _fireCDTimer -= Time.deltaTime;
            if (_fireCDTimer <= 0)
            {
                _fireCDTimer = 0;
                _state = SkillState.Ready;
            }
        }
        else if(_state == SkillState.Ready)
        {
            if(_fireMode != FireControl.Release)
            {

                // A failed FireImp leaves the weapon Ready, so it retries on the next frame.
                bool fired = FireImp();
                if (fired)
                {
                    _setRotateCD(_fireRotateStopCD);

                    _fireCDTimer = _fireCooldown;
                    _state = SkillState.Cooldown;
                    if (_fireMode == FireControl.Once)
                    {
                        _fireMode = FireControl.Release;
                    }
                }
            }
        }
        // OnceRightNow lasts a single frame whether or not a shot went off.
        if(_fireMode == FireControl.OnceRightNow)
        {
            _fireMode = FireControl.Release;
        }
    }
    protected abstract bool FireImp();
    
}
