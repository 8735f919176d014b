/*
 * Fires fireRate shots per second while a fire order stands, with one shot at most per frame. Dps
 * is attackCount times damage times fireRate, e.g. 3 × 5 × 2 = 30.
 */
using CibaLibs;
using UnityEngine;

public abstract class WeaponNormal : Weapon
{
    protected float _fireCDTimer;
    protected SkillState _state;

    public override bool isInAttacking { get { return false; } }
    
    public override float dps
    {
        get
        {
            return attackCount * _attackInfo.damage * _attackInfo.fireRate;
        }
    }
    public override bool isFireReady { get { return _fireCDTimer <= 0; } }
    public override AttackMode attackMode { get { return AttackMode.Normal; } }

    public override int attackCountChar { get { return 0; } }

    protected override void Awake()
    {
        base.Awake();
        _attackInfo.damageMode = DamageMode.Normal;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Re-enabling lets the weapon fire on its first ordered frame.
        _fireCDTimer = 0;
        
    }

    protected override void _UpdateFire()
    {
        if(_fireMode != FireControl.Release)
        {
            // Seconds between shots, e.g. a fireRate of 4 gives 0.25.
            float duration = 1 / attackInfoBuffed.fireRate;

            _fireCDTimer -= Time.deltaTime;
            if (_fireCDTimer <= 0)
            {
                if (FireImp())
                {
                    // Adding the interval keeps the overshoot, so the rate holds across frames,
                    // e.g. a timer at -0.01 becomes 0.24.
                    _fireCDTimer += duration;
                }
                else
                {
                    // A failed shot resets the timer to zero, so it retries next frame without
                    // banking time.
                    _fireCDTimer = 0;
                }
                // The rotate pause starts whenever a shot is attempted, even if FireImp failed.
                _setRotateCD(_fireRotateStopCD);
                if (_fireMode == FireControl.Once)
                {
                    _fireMode = FireControl.Release;
                }
            }

            if(_fireMode == FireControl.OnceRightNow)
            {
                _fireMode = FireControl.Release;
            }
        }
        else
        {
            // Without an order, the wait still runs down but stops at zero, so idle time never
            // banks extra shots.
            if(_fireCDTimer > 0)
            {
                _fireCDTimer -= Time.deltaTime;
                if(_fireCDTimer<0)
                {
                    _fireCDTimer = 0;
                }
            }
        }
    }
    
    protected abstract bool FireImp();
    
}
