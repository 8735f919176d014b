/*
 * This abstract base holds skill timing and life cycle. Init reads mode, cooldown and duration
 * from XML nodes, scaled by level and star, and runs the subclass's OnInit. It then builds a
 * Ready/Casting/Cooldown state machine whose shape depends on the mode. Cast and Cancel fire
 * machine events, OnUpdate ticks the machine and auto-casts, and the protected hooks let
 * subclasses react to transitions. Passive skills stay in Casting, and Special skills bypass the
 * machine and always report Casting.
 */
using UnityEngine;
using System.Xml;

/// <summary>
/// 技能基类
/// </summary>
public abstract class Skill
{
    /// <summary>
    /// Gates Cast only; updates and Cancel still run when this is false.
    /// </summary>
    public bool enable = true;

    /// <summary>
    /// _InitState overwrites this for SustainedCast, Active and Passive modes, so the XML value
    /// only survives in the remaining modes.
    /// </summary>
    public bool cancelable = true;

    public SkillMode mode;

    public string name;

    public int star;
    public int level;

    public bool special;

    public float duration;
    public float cooldown;
    public Unit unit;
    public Part part;
    public bool autoCast;

    /// <summary>
    /// 技能状态机
    /// </summary>
    protected StateMachine<SkillState, string> m_States = new StateMachine<SkillState, string>();
    protected Skill()
    {
    }


    /// <summary>
    /// 获得技能的状态
    /// </summary>
    /// <returns></returns>
    public virtual SkillState GetSkillState()
    {
        if (mode == SkillMode.Special)
            return SkillState.Casting;
        return m_States.curState;
    }



    public virtual float GetLeftTime()
    {
        if (mode == SkillMode.Passive || mode == SkillMode.Special)
            return 0;
        return m_States.leftTime;
    }

    public virtual float GetTotalTime()
    {
        if (mode == SkillMode.Passive || mode == SkillMode.Special)
            return 0;
        return m_States.duration;
    }

    /// <summary>
    /// 得到剩余状态的比重（1.0~0）
    /// </summary>
    /// <returns></returns>
    public virtual float GetLeftRatio()
    {
        if (mode == SkillMode.Passive || mode == SkillMode.Special)
            return 1;
        if (mode == SkillMode.Active && GetSkillState() == SkillState.Casting)
            return 1;
        if (GetSkillState() == SkillState.Ready)
            return 0;
        if (m_States.duration <= 0f)
            return 0;
        return m_States.leftTime / m_States.duration;
    }



    protected virtual void OnStartCast()
    {
    }

    /// <summary>
    /// Returning false ends casting early: State_Casting then moves to Cooldown, except in Passive
    /// mode.
    /// </summary>
    protected virtual bool OnCasting()
    {
        return true;
    }

    protected virtual void OnEndCast()
    {
    }

    protected virtual void OnReady()
    {
    }

    /// <summary>
    /// 技能从unit去除的时候触发
    /// </summary>
    protected virtual void OnFree()
    {
    }

    protected virtual void OnReinit()
    {
    }

    
    
    /// <summary>
    /// 重新初始化（重置技能状态）
    /// </summary>
    public void Reinit()
    {
        OnReinit();
        if (mode != SkillMode.Special && mode != SkillMode.Passive)
            m_States.ResetCurState(SkillState.Ready, false);
        if (mode == SkillMode.Passive)
            OnStartCast();
    }

    /// <summary>
    /// 技能从unit去除
    /// </summary>
    public void Free()
    {
        if (mode == SkillMode.Passive || mode == SkillMode.Special)
            OnEndCast();
        else
            m_States.TriggerEvent("Cancel");
        OnFree();
    }

    /// <summary>
    /// 初始化技能
    /// </summary>
    /// <param name="name"></param>
    /// <param name="skillNode"></param>
    /// <param name="skillBaseAttrNode"></param>
    /// <param name="skillLevelUpAddNode"></param>
    /// <param name="skillStarUpAddNode"></param>
    /// <param name="level"></param>
    /// <param name="unit"></param>
    public void Init(string name, XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, int level, int star, Unit unit, Part part, float cdReducePercent, SkillAttrCharGain attrCharGain)
    {
        this.name = name;
        this.star = star;
        this.level = level;
        this.unit = unit;
        this.part = part;

        mode = VSUtils.ReadAttrEnum<SkillMode>(skillNode, "mode", SkillMode.Passive);
        cancelable = VSUtils.ReadAttrBool(skillNode, "cancelable", false);
        special = VSUtils.ReadAttrBool(skillNode, "special", false);
        cooldown = VSUtils.ReadAttrFloat(skillBaseAttrNode, "cooldown")
            - VSUtils.ReadAttrFloat(skillLevelUpAddNode, "cooldown") * (level - 1)
            - VSUtils.ReadAttrFloat(skillStarUpAddNode, "cooldown") * star;
        cooldown = Mathf.Max(0.2f, cooldown);
        cooldown *= (100f - cdReducePercent) / 100f;
        duration = VSUtils.ReadAttrFloat(skillBaseAttrNode, "duration")
            + VSUtils.ReadAttrFloat(skillLevelUpAddNode, "duration") * (level - 1)
            + VSUtils.ReadAttrFloat(skillStarUpAddNode, "duration") * star;
        
        if (attrCharGain != null)
            duration += attrCharGain.GetAttrGain("duration", duration);
        
        //新写法，不需要循环Load出来了
        //只要保存需要的节点，还有unit，skill等就可以取到需要的信息
        OnInit(skillNode, skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, attrCharGain);

        _InitState();
    }

    /// <summary>
    /// 初始化设置
    /// 根据xml传过来的参数，技能实现类返回自己的设置类（继承Setting）
    /// </summary>
    /// <param name="skillNode">Skill Node.</param>
    protected abstract void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain);

    /// <summary>
    /// 技能释放中状态
    /// </summary>
    /// <returns></returns>
    private SkillState State_Casting()
    {
        if (OnCasting() || mode == SkillMode.Passive)
            return SkillState.Casting;
        else
            return SkillState.Cooldown;
    }

    private void StateTrigger_Casting(SkillState leave, SkillState enter, string e)
    {
        OnStartCast();
    }

    private void StateTrigger_CastEnd(SkillState leave, SkillState enter, string e)
    {
        OnEndCast();
    }

    private void StateTrigger_Ready(SkillState leave, SkillState enter, string e)
    {
        OnReady();
    }

    /// <summary>
    /// 初始化状态机
    /// </summary>
    private void _InitState()
    {
        if (mode == SkillMode.TriggerCast)
        {
            m_States.AddState(SkillState.Casting, State_Casting, StateTrigger_Casting);
            m_States.AddState(SkillState.Cooldown, null, StateTrigger_CastEnd);
            m_States.AddState(SkillState.Ready, null, StateTrigger_Ready);
            m_States.SetStateAutoNext(SkillState.Casting, SkillState.Cooldown, duration);
            m_States.SetStateAutoNext(SkillState.Cooldown, SkillState.Ready, cooldown);
            
            m_States.AddEvent(SkillState.Casting, "Cancel", SkillState.Cooldown);
            m_States.AddEvent(SkillState.Ready, "Cast", SkillState.Casting);
            m_States.initState = SkillState.Ready;
        }
        else if (mode == SkillMode.SustainedCast)
        // 持续型技能跟triggercast一样，等到cd转好，再次发到该技能的时候，重新进入casting状态
        {
            m_States.AddState(SkillState.Casting, State_Casting, StateTrigger_Casting);
            m_States.AddState(SkillState.Cooldown, null, StateTrigger_CastEnd);
            m_States.AddState(SkillState.Ready, null, StateTrigger_Ready);
            if (duration > 0) //持续技能如duration为0默认是持续施法,直到主动取消.
                m_States.SetStateAutoNext(SkillState.Casting, SkillState.Cooldown, duration);
            m_States.SetStateAutoNext(SkillState.Cooldown, SkillState.Ready, cooldown);
            
            m_States.AddEvent(SkillState.Casting, "Cancel", SkillState.Cooldown);
            m_States.AddEvent(SkillState.Ready, "Cast", SkillState.Casting);
            m_States.initState = SkillState.Ready;
            
            cancelable = true;
        }
        else if (mode == SkillMode.Active)
        {
            m_States.AddState(SkillState.Casting, State_Casting, StateTrigger_Casting);
            m_States.AddState(SkillState.Cooldown, null, StateTrigger_CastEnd);
            m_States.AddState(SkillState.Ready, null, StateTrigger_Ready);
            if (cooldown > 0f)
            {
                m_States.SetStateAutoNext(SkillState.Cooldown, SkillState.Ready, cooldown);
            }
            else
            {
                m_States.SetStateAutoNext(SkillState.Cooldown, SkillState.Ready, 0.2f);
            }

            m_States.AddEvent(SkillState.Casting, "Cancel", SkillState.Cooldown);
            m_States.AddEvent(SkillState.Ready, "Cast", SkillState.Casting);
            m_States.initState = SkillState.Ready;
            
            cancelable = true;
        }
        else if (mode == SkillMode.Passive)
        {
            cancelable = false;
            m_States.AddState(SkillState.Casting, State_Casting, null);
            m_States.initState = SkillState.Casting;
            OnStartCast();
        }
    }


    /// <summary>
    /// 释放技能
    /// </summary>
    /// <returns></returns>
    public virtual bool Cast()
    {
        if (!enable)
            return false;
        return m_States.TriggerEvent("Cast");
    }

    /// <summary>
    /// 取消技能释放状态
    /// </summary>
    /// <returns></returns>
    public virtual bool Cancel()
    {
        if (!cancelable)
            return false;
        return m_States.TriggerEvent("Cancel");
    }


    /// <summary>
    /// Special skills never tick. With autoCast on, a skill is cast again in the same update in
    /// which it becomes Ready.
    /// </summary>
    public virtual void OnUpdate()
    {
        if (mode != SkillMode.Special)
            m_States.OnUpdate();
        if (autoCast && GetSkillState() == SkillState.Ready)
            Cast();
    }
}
