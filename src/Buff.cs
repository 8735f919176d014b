/*
 * Base class for effects attached to a unit. A CreateAndAdd overload builds the instance, copies
 * name, star and level from the source skill, runs OnInit, where a subclass can set duration, then
 * starts leftTime from duration and hands the buff to the unit's BuffList. BuffList calls Update
 * every frame; a true result means the buff has already run OnCancel and must be removed. All
 * hooks are empty by default, so subclasses override only what they need.
 */
using System;

using UnityEngine;

public abstract class Buff
{
    public float leftTime { get; protected set; }

    // 0 no buff;
    // 1-5 same name with multi level
    public int star { get; protected set; }
    public int level { get; protected set; }

    public BuffType buffType;

    public string buffName { get; protected set; }
    public Unit unitOn;
    protected Skill srcSkill;
    /// <summary>
    /// Set by Cancel; the buff is dropped on the next Update, not immediately.
    /// </summary>
    bool cancel = false;

    /// <summary>
    /// A value of 0 or less means the buff never expires on its own and ends only through Cancel or
    /// the list.
    /// </summary>
    public float duration = 0;

    /// <summary>
    /// An empty name falls back to the skill's name. If construction throws, null is returned and
    /// nothing is added. OnInit must run before leftTime is set, because it may set duration.
    /// </summary>
    public static T CreateAndAdd<T>(Unit unitOn, Skill srcSkill, string name = "") where T : Buff, new()
    {
        T buff;
        try {
            buff = (T)Activator.CreateInstance<T>();
        }
        catch (Exception) {
            return null;
        }
        
        buff.buffName = name == string.Empty ? srcSkill.name : name;
        buff.unitOn = unitOn;
        buff.srcSkill = srcSkill;
        buff.star = srcSkill.star;
        buff.level = srcSkill.level;

        buff.OnInit();
        buff.leftTime = buff.duration;
        unitOn.buffList.AddBuff(buff);
        return buff;
    }

    /// <summary>
    /// The concrete type is looked up as "Buff" + skill name. If no such type exists, creation
    /// throws, and the caught exception makes this overload return null.
    /// </summary>
    public static Buff CreateAndAdd(Unit unitOn, Skill srcSkill)
    {
        Buff buff;
        try {
            buff = (Buff)Activator.CreateInstance(Type.GetType("Buff" + srcSkill.name));
        }
        catch (Exception) {
            return null;
        }

        buff.buffName = srcSkill.name;
        buff.unitOn = unitOn;
        buff.srcSkill = srcSkill;
        buff.star = srcSkill.star;
        buff.level = srcSkill.level;

        buff.OnInit();
        buff.leftTime = buff.duration;
        unitOn.buffList.AddBuff(buff);
        return buff;
    }

    /// <summary>
    /// Looks the skill up on the source unit and returns null if that unit lacks it.
    /// </summary>
    public static Buff CreateAndAdd(Unit unitOn, Unit srcUnit, string name)
    {
        var skill = srcUnit.skillList.Get(name);
        if (skill == null) return null;

        return CreateAndAdd(unitOn, skill);
    }

    protected virtual void OnInit() { }
    protected virtual void OnUpdate() { }
    public virtual void OnCalcAttackInfo(AttackInfo info) { }
    public virtual void OnFire() { }
    public virtual void OnAttackOn(TargetPick pick, IDamageSource damageSource) { }
    public virtual void OnDamageOn(Unit target, IDamageSource damageSource, int realDamage) { }
    public virtual void OnShieldDamageOn(Unit target, IDamageSource damageSource, int realDamage) { }
    public virtual void OnArmorDamageOn(Unit target, IDamageSource damageSource, int realDamage) { }
    public virtual void OnDamageBy(Unit attacker, IDamageSource damageSource, int realDamage) { }
    public virtual void OnShieldDamageBy(Unit attacker, IDamageSource damageSource, int realDamage) { }
    public virtual void OnArmorDamageBy(Unit attacker, IDamageSource damageSource, int realDamage) { }
    public virtual void OnCancel() { }

    public virtual void OnStart() { }

    // to destory this buff
    public void Cancel(){ cancel = true; }
    /// <summary>
    /// Expiry is checked before the cancel flag, and OnUpdate runs only on frames where the buff
    /// survives. Example: with duration 3, the buff is removed on the first frame where leftTime
    /// reaches 0 or below.
    /// </summary>
    public bool Update()
    {
        if (duration > 0) {
            leftTime -= Time.deltaTime;
            if (leftTime <= 0) {
                leftTime = 0;
                OnCancel();
                return true;
            }
        }

        if (cancel) {
            OnCancel();
            return true;
        }
        
        OnUpdate();
        return false;
    }

    /// <summary>
    /// Resets only the remaining time; duration keeps its value.
    /// </summary>
    public void Renew(float duration)
    {
        leftTime = duration;
    }
}
