/*
 * Base for weapons mounted on a part or on a simple unit. It finds or receives a target, turns
 * toward it, and leaves the timing of shots to subclasses through _UpdateFire. Setup arrives by
 * message: MC_CalAttributeAtPart on an assembled unit's recalculation, or MC_CalAttributeAtUnit
 * with a simple-unit document. Both register Fire and AimTo with the unit and subscribe to buff
 * changes, which OnDestroy undoes. _attackInfo holds base values, and _attackInfoBuffed is a
 * buffed copy rebuilt on Start, OnEnable and each buff change. Targeting and firing read that
 * copy.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

public abstract class Weapon : PartImp
{
    [HideInInspector]
    public string _bulletType = string.Empty;
    protected string _firePointEffectType = string.Empty;
    protected string _fireGuidingEffectType = string.Empty;

    protected bool _targetLock;
    protected AttackInfo _attackInfoBuffed;
    protected FireControl _fireMode;
    protected Vector3 _aimDstDir;

    protected Unit _myUnit;
    protected bool _isOnSimpleUnit;
    /// <summary>
    /// On a part this points to the weapon's own timer; on a simple unit it points to the main
    /// frame's, so a shot pauses the whole unit's turning.
    /// </summary>
    protected Action<float> _setRotateCD;
    protected TargetFinder_Weapon2Enemy _weaponTargetFinder;

    protected Slot _slot;
    protected TargetFinder_Unit2Enemy _unitTargetFinder;

    protected List<Transform> _firePoints = new List<Transform>();
    protected List<Transform> _fireGuidingEffects = new List<Transform>();
    protected List<FirePointEffect> firePointEffects = new List<FirePointEffect>();

    protected AttackInfo _attackInfo = new AttackInfo(); 

    /// <summary>
    /// Default turning speed, replaced by the rotateSpeed attribute; 0 is passed instead while the
    /// rotate pause runs.
    /// </summary>
    protected float _rotateSpeed = 45f;
    /// <summary>
    /// How long turning pauses after a shot; the fireRotateStopCD attribute overrides it.
    /// </summary>
    protected float _fireRotateStopCD = 0.1f;
    private bool _init;
    private float _rotateCDTimer;
    public AttackInfo attackInfo { get { return _attackInfo; }  }
    public AttackInfo attackInfoBuffed { get { return _attackInfoBuffed; } }
    public abstract bool isFireReady { get; }
    public abstract bool isInAttacking { get; }
    public string bulletType { get{return _bulletType;} }
    public abstract int attackCount { get; }
    public abstract int attackCountChar { get; }
    public abstract float dps { get; }
    public DamageMode damageMode { get { return attackInfo.damageMode; } }
    public abstract AttackMode attackMode { get; }
    protected abstract void _UpdateFire();
    /// <summary>
    /// On a slot the weapon faces the slot's rotation plus the unit's, e.g. a slot at 90 on a unit
    /// at 30 gives 120.
    /// </summary>
    protected virtual float weaponSlotRotate
    {
        get
        {
            if(_isOnSimpleUnit || _slot == null)
            {
                return _myUnit.rotateZ;
            }
            return _slot.rotate + _myUnit.rotateZ;
        }
    }
    /// <summary>
    /// Without a slot the weapon may use the full 180-degree range.
    /// </summary>
    protected virtual float weaponSlotRotateRange
    {
        get
        {
            if(_isOnSimpleUnit || _slot == null)
            {
                return 180;
            }
            return _slot.range;
        }
    }
    private void SetRotateCD(float cd)
    {
        _rotateCDTimer = cd;
    }
    protected virtual void OnDestroy()
    {
        if(_myUnit != null)
        {
            _myUnit.RegFire(Fire, false);
            _myUnit.RegAimTo(AimTo, false);
            _myUnit.buffList.onBuffChange -= OnBuffChange;
        }
    }
    /// <summary>
    /// Works on a copy, so buffs never alter the base values; it requires _myUnit to be set.
    /// </summary>
    protected virtual void OnBuffChange()
    {
        _attackInfoBuffed = _attackInfo.Copy();
        _myUnit.buffList.CalcAttackInfo(attackInfoBuffed);
    }

    /// <summary>
    /// Attributes that are absent keep the current values, and bullet and effect types default to
    /// empty strings.
    /// </summary>
    protected virtual void _LoadInfo(XmlElement infoNode)
    {
        _bulletType = VSUtils.ReadAttrStr(infoNode, "bullet", string.Empty);
        _firePointEffectType = VSUtils.ReadAttrStr(infoNode, "fireEffect", string.Empty);
        _rotateSpeed = VSUtils.ReadAttrFloat(infoNode, "rotateSpeed", _rotateSpeed);
        _fireRotateStopCD = VSUtils.ReadAttrFloat(infoNode, "fireRotateStopCD", _fireRotateStopCD);

    }
    protected void MC_CalAttributeAtPart()
    {
        Part myPart = GetComponent<Part>();
        // A root part has no slot plug, which leaves _slot null; weaponSlotRotate and
        // weaponSlotRotateRange then treat it as they treat a simple unit.
        if (myPart.slotPlug != null)
        {
            _slot = myPart.slotPlug.GetComponent<Slot>();
        }
        _myUnit = myPart.unit;

        var infoNode = PartDefine.GetInfo(myPart.name);
        // Base attack values load from the part before _LoadInfo reads the definition's weapon
        // attributes.
        _attackInfo.Load(myPart);
        _LoadInfo(infoNode);
        if (_myUnit != null)
        {
            _myUnit.RegFire(Fire, true);
            _myUnit.RegAimTo(AimTo, true);
            _myUnit.buffList.onBuffChange += OnBuffChange;
        }
        _setRotateCD = SetRotateCD;
        // A fresh finder is created on each recalculation.
        _weaponTargetFinder = new TargetFinder_Weapon2Enemy();
        _isOnSimpleUnit = false;
    }
    /// <summary>
    /// Expects a Unit with a mainFrame on the same object; it has no null check, unlike the part
    /// path.
    /// </summary>
    protected void MC_CalAttributeAtUnit(XmlDocument doc)
    {
        Part myPart = GetComponent<Part>();
        _myUnit = GetComponent<Unit>();
        var infoNode = SimpleUnitDefine.GetWeaponInfo(doc);

        _attackInfo.LoadSimpleUnit(doc, _myUnit);
        _LoadInfo(infoNode);
        _myUnit.RegFire(Fire, true);
        _myUnit.RegAimTo(AimTo, true);
        _isOnSimpleUnit = true;
        _myUnit.buffList.onBuffChange += OnBuffChange;
        _setRotateCD = _myUnit.mainFrame.SetRotateCD;
        _unitTargetFinder = _myUnit.mainFrame.unitTargetFinder;
    }
    protected virtual void MC_WriteInfoText(PartInfoText pi)
    {
        _attackInfo.ToInfoText(this, pi, true);
    }

    /// <summary>
    /// Collects child objects whose names start with "FirePoint" in child order; firePointEffects
    /// gets a null entry when no effect is made, so both lists keep the same indexes.
    /// </summary>
    protected virtual void Awake()
    {
        for(int i = 0; i < transform.childCount; ++i )
        {
            string childName = transform.GetChild(i).name;
            if(childName.StartsWith("FirePoint"))
            {
                _firePoints.Add(transform.GetChild(i));

                if(_firePointEffectType != null && !_firePointEffectType.Equals(string.Empty))
                {
                    GameObject firePointObj = StyleDefine.Instantiate(_myUnit, "FirePoint_" + _firePointEffectType);
                    firePointObj.transform.SetParent(transform.GetChild(i));
                    firePointObj.transform.localPosition = Vector3.zero;
                    firePointEffects.Add(firePointObj.GetComponent<FirePointEffect>());
                }
                else
                {
                    firePointEffects.Add(null);
                }
            }
        }
    }

    /// <summary>
    /// Builds the first buffed copy; _init keeps OnEnable, which Unity calls before Start on the
    /// first enable, from doing it early.
    /// </summary>
    protected virtual void Start()
    {
        if(_myUnit != null)
        {
            OnBuffChange();
        }
        _init = true;
    }
    protected virtual void OnEnable()
    {
        // Drops any fire order held from before the weapon was disabled.
        _fireMode = FireControl.Release;
        if(_init && _myUnit != null)
        {
            OnBuffChange();
        }
    }

    protected virtual void Update()
    {
        if(Common.pause || (!Common.isInBattle&&!Common.isInWorldMap))
        {
            return;
        }
        if (_myUnit == null || !_myUnit.isValid)
        {
            return;
        }
        // The rotate pause counts down to zero and never below.
        if(_rotateCDTimer > 0)
        {
            _rotateCDTimer -= Time.deltaTime;
            if(_rotateCDTimer < 0)
            {
                _rotateCDTimer = 0;
            }
        }
        if (_isOnSimpleUnit)
        {
            _Update_Simple();
        }
        else
        {
            _Update_Part();
        }
        _UpdateFire();
  
    }
    /// <summary>
    /// The fire order resets to Release every frame and becomes Hold only when a target exists and
    /// RotateToTarget reports aiming. The unit's locked target goes to Set; otherwise Find picks
    /// one. While the rotate pause runs, the turning speed is 0, so the weapon holds still but can
    /// still report aiming.
    /// </summary>
    protected virtual void _Update_Part()
    {
        if (!_myUnit.isValid)
        {
            return;
        }
        _fireMode = FireControl.Release;

        Unit targetUnit = null;
        if (_myUnit.targetLocked != null)
        {
            targetUnit = _weaponTargetFinder.Set(_myUnit, transform, attackInfoBuffed, weaponSlotRotate, weaponSlotRotateRange, _myUnit.targetLocked);
        }
        else
        {
            targetUnit = _weaponTargetFinder.Find(_myUnit, transform, attackInfoBuffed, weaponSlotRotate, weaponSlotRotateRange);
        }
        if(targetUnit != null)
        {
            bool aiming = AttackUtils.RotateToTarget(targetUnit.position, _weaponTargetFinder.targetRadius, _weaponTargetFinder.targetAngleDiff, transform, _rotateCDTimer <= 0 ? _rotateSpeed : 0);
            if(aiming == true)
            {
                _fireMode = FireControl.Hold;
            }
        }

        if(_fireMode != FireControl.Release)
        {
            // The target is recorded into the buffed info only while an order stands.
            attackInfoBuffed.targetLocked = targetUnit;
        }
    }
    /// <summary>
    /// Here the fire order comes from outside through Fire, and it is cancelled once the unit's
    /// current target leaves the weapon's aim; with no current target the order is kept.
    /// </summary>
    protected virtual void _Update_Simple()
    {
        if (!_myUnit.isValid)
        {
            return;
        }
        if(_fireMode != FireControl.Release)
        {
            if(_unitTargetFinder.curTarget != null && 
               !AttackUtils.IsAimInTarget(_unitTargetFinder.curTarget.position, _unitTargetFinder.targetRadius, _unitTargetFinder.targetAngleDiff, transform))
            {
                _fireMode = FireControl.Release;
            }
        }

        if(_fireMode != FireControl.Release)
        {
            attackInfoBuffed.targetLocked = _unitTargetFinder.curTarget;
        }
    }

    /// <summary>
    /// Registered with the unit, which calls it to set or release the fire order.
    /// </summary>
    public virtual void Fire(FireControl HoldOrStop)
    {
        _fireMode = HoldOrStop;
    }
    public virtual void AimTo(Vector3 dstDir)
    {
        _aimDstDir = dstDir;
    }
}
