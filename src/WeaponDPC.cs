/*
 * Deals damage over a cast: Ready, a successful FireImp, then Casting for the buffed duration,
 * then Cooldown for the buffed cooldown, then Ready again. Subclasses can end a cast early through
 * IsCastingBreakOff and clean up in StopFireImp. Dps spreads one attack over a whole cycle, e.g.
 * 30 / (4 + 2) = 5.
 */
using CibaLibs;
using UnityEngine;

public abstract class WeaponDPC : Weapon
{
    protected float _fireCooldown;
    protected float _fireDUTimer;
    protected float _fireCDTimer;
    protected SkillState _state;
    protected bool _isInAttacking;
    private bool _releaseEndsCast;

    public override bool isInAttacking { get { return false; } }
    public override float dps
    {
        get
        {
            return attackCount * _attackInfo.damage / (_attackInfo.cooldown + _attackInfo.duration);
        }
    }
    public override bool isFireReady
    {
        get
        {
            return _fireCDTimer <= 0;
        }
    }
    public override int attackCount { get { return 1; } }
    public override int attackCountChar { get { return 0; } }
    public override AttackMode attackMode { get { return AttackMode.DPC; } }

    protected virtual bool IsCastingBreakOff()
    {
        return false;
    }
    protected virtual Unit GetCurTarget()
    {
        return null;
    }
    protected virtual void StopFireImp()
    {

    }

    protected override void Awake()
    {
        base.Awake();
        _attackInfo.damageMode = DamageMode.DPC;
    }
    /// <summary>
    /// Re-enabling resets the weapon to Ready with both timers at zero, so it can fire at once.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        _state = SkillState.Ready;
        _fireDUTimer = 0;
        _fireCDTimer = 0;
    }
    protected override void _UpdateFire()
    {
        if(_state == SkillState.Casting)
        {
            _fireDUTimer -= Time.deltaTime;

            // Casting ends when time runs out, when the subclass breaks off, or as soon as a
            // held fire order is released; in every case the full cooldown starts.
            if(_fireDUTimer <= 0 || IsCastingBreakOff() || (_releaseEndsCast && _fireMode == FireControl.Release))
            {
                StopFireImp();
                _state = SkillState.Cooldown;
                // Buffed values set the lengths of both the cooldown and the cast.
                _fireCDTimer = _attackInfoBuffed.cooldown;
                _fireDUTimer = 0;
            }
        }
        else if (_state == SkillState.Cooldown)
        {
            _fireCDTimer -= Time.deltaTime;
            if (_fireCDTimer <= 0)
            {
                _fireCDTimer = 0;
                _state = SkillState.Ready;
            }
        }
        else if (_state == SkillState.Ready)
        {
            if (_fireMode != FireControl.Release)
            {
                bool fired = FireImp();
                if (fired)
                {
                    _state =  SkillState.Casting;
                    _fireDUTimer = _attackInfoBuffed.duration;
                    // A cast started by Once or OnceRightNow runs its full duration; one started
                    // by a held order ends when the order is released.
                    _releaseEndsCast = _fireMode != FireControl.Once && _fireMode != FireControl.OnceRightNow;
                    if (_fireMode == FireControl.Once)
                    {
                        _fireMode = FireControl.Release;
                    }
                }
            }
        }

        // OnceRightNow lasts a single frame whether or not a cast started.
        if(_fireMode == FireControl.OnceRightNow)
        {
            _fireMode = FireControl.Release;
        }
    }

    protected abstract bool FireImp();
    
}
