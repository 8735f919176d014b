/*
 * Holds one unit's buffs, allowing at most one per buffName through AddBuff. It forwards attack
 * and damage events to each buff and calls onBuffChange when the set of buffs changes through add,
 * replace, cancel or expiry. Clear empties the list without raising onBuffChange.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffList
{
    public List<Buff> buffs = new List<Buff>();

    public OnBuffChange onBuffChange;

    /// <summary>
    /// Gives every buff its OnCancel before dropping them all; no change event is raised.
    /// </summary>
    public void Clear()
    {
        buffs.ForEach((Buff b) => { b.OnCancel(); });
        buffs.Clear();
    }

    public Buff Get(string name)
    {
        return buffs.Find((Buff b) => { return b.buffName == name; });
    }

    /// <summary>
    /// Removes every occurrence of this buff and calls OnCancel once per removal. onBuffChange
    /// fires even if the buff was not in the list.
    /// </summary>
    public void CancelBuff(Buff buff)
    {
        for(int i = buffs.Count - 1;i >= 0;i--) {
            if (buffs[i] == buff) {

                buff.OnCancel();
                buffs.RemoveAt(i);
            }
        }

        if (onBuffChange != null)
            onBuffChange();
    }

    /// <summary>
    /// For the same name: a higher incoming level replaces the old buff, which is cancelled, and
    /// the new one starts; an equal level only renews the existing buff's timer with the incoming
    /// duration; a lower level, or replace set to false, leaves things unchanged. Example: existing
    /// level 2, incoming 3 means replace.
    /// </summary>
    public void AddBuff(Buff buff, bool replace = true)
    {
        int index = buffs.FindIndex((Buff b) => { return b.buffName == buff.buffName; });
        if (index == -1) {
            buffs.Add(buff);
            buff.OnStart();
            if (onBuffChange != null)
                onBuffChange();
        }
        else {
            if(replace && buffs[index].level < buff.level) {
                buffs[index].OnCancel();
                buffs[index] = buff;
                buff.OnStart();
                if (onBuffChange != null)
                    onBuffChange();
            }
            else if(replace && buffs[index].level == buff.level) {
                buffs[index].Renew(buff.duration);
            }
        }
    }

    /// <summary>
    /// Goes backwards so RemoveAt does not skip entries. OnCancel is not called here, because
    /// Buff.Update has already called it before returning true.
    /// </summary>
    public void Update()
    {
        bool change = false;
        for (int i = buffs.Count - 1; i >= 0; i--) {
            if (buffs[i].Update()) {
                buffs.RemoveAt(i);
                change = true;
            }
        }
        if (change && this.onBuffChange != null)
        {
            this.onBuffChange.Invoke();
        }
    }

    public void CalcAttackInfo(AttackInfo info) {
        buffs.ForEach((Buff b) =>
        {
            b.OnCalcAttackInfo(info);
        });
    }

    /// <summary>
    /// OnFire and OnAttackOn loop over a copy of the list, so handlers may add or remove buffs
    /// meanwhile; the other event methods loop over the live list.
    /// </summary>
    public void OnFire() { new List<Buff>(buffs).ForEach((Buff b) => { b.OnFire(); }); }
    public void OnAttackOn(TargetPick pick, IDamageSource damageSource) { new List<Buff>(buffs).ForEach((Buff b) => { b.OnAttackOn(pick, damageSource); }); }
    public virtual void OnDamageOn(Unit target, IDamageSource damageSource, int realDamage) { buffs.ForEach((Buff b) => { b.OnDamageOn(target, damageSource, realDamage); }); }
    public virtual void OnShieldDamageOn(Unit target, IDamageSource damageSource, int realDamage) { buffs.ForEach((Buff b) => { b.OnShieldDamageOn(target, damageSource, realDamage); }); }
    public virtual void OnArmorDamageOn(Unit target, IDamageSource damageSource, int realDamage) { buffs.ForEach((Buff b) => { b.OnArmorDamageOn(target, damageSource, realDamage); }); }
    public void OnDamageBy(Unit attacker, IDamageSource damageSource, int realDamage) { buffs.ForEach((Buff b) => { b.OnDamageBy(attacker, damageSource, realDamage); }); }
    public void OnShieldDamageBy(Unit attacker, IDamageSource damageSource, int realDamage) { buffs.ForEach((Buff b) => { b.OnShieldDamageBy(attacker, damageSource, realDamage); }); }
    public void OnArmorDamageBy(Unit attacker, IDamageSource damageSource, int realDamage) { buffs.ForEach((Buff b) => { b.OnArmorDamageBy(attacker, damageSource, realDamage); }); }
}
