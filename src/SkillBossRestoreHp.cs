/*
 * Boss self-heal that casts itself whenever health is below a third of maximum and the skill is
 * ready. Casting starts a glow on the unit's UnitGlow and adds a BuffBossRestoreHp buff; ending
 * the cast fades the glow and cancels that buff, with the heal and attack percentages kept as
 * public fields loaded from XML.
 */
using UnityEngine;
using System.Xml;

public class SkillBossRestoreHp : Skill
{
    public float hpRecoverPercent;
    public float attackAddPercent;

    UnitGlow glow;
    Buff _buff;

    protected override void OnEndCast()
    {        
        this.glow.GlowEnd(0.25f);

        // Cancels the buff stored at cast start, so OnStartCast must have run before this.
        unit.buffList.CancelBuff(this._buff);
    }

    protected override void OnStartCast()
    {
        this.glow.GlowStart(0.25f, this.duration - 0.25f);

        this._buff = Buff.CreateAndAdd<BuffBossRestoreHp>(this.unit, this, string.Empty);        
    }

    protected override void OnReinit()
    {
        this.glow = this.unit.GetComponent<UnitGlow>();
        this.glow.GlowEnd(0.25f);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Example: with hp 3000 the cast is attempted once curHp is below 990.
        if (unit.curHp < unit.hp * 0.33f)
        {
            if (this.GetSkillState() == SkillState.Ready)
            {
                this.Cast();
            }          
        }    
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        base.mode = SkillMode.TriggerCast;

        this.glow = this.unit.GetComponent<UnitGlow>();
        // Grows per level above 1 and per star: base 10, level add 2 and star add 1 at level 3
        // with 2 stars gives 10 + 4 + 2 = 16.
        this.hpRecoverPercent = VSUtils.ReadAttrFloat(skillBaseAttrNode, "hpRecoverPercent", 0) + VSUtils.ReadAttrFloat(skillLevelUpAddNode, "hpRecoverPercent", 0) * (level - 1) + VSUtils.ReadAttrFloat(skillStarUpAddNode, "hpRecoverPercent", 0) * star;
        // Only the base node is read here, so level and star do not change attackAddPercent.
        this.attackAddPercent = VSUtils.ReadAttrFloat(skillBaseAttrNode, "attackAddPercent", 0);
    }
}
