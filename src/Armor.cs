/*
 * Models a part's armor layer in battle. Setup reads base, per-level and per-star values from XML,
 * either from a part definition or from a unit's main-frame document, then adds characteristic
 * gains and fills the armor resistances. TakeDamage rolls dodge, asks AttackInfo.DamageOnArmor for
 * the armor loss and for the damage returned to the caller, and breaks the armor at zero points.
 * Update regrows points in two-second steps, twice as fast while broken, and Repair ends the
 * broken state once armor is full.
 */
using System.Collections.Generic;
using System;
using System.Xml;
using UnityEngine;

using VSDefine;
/// <summary>
/// 装甲
/// </summary>
public class Armor : PartImp
{
	/// <summary>
	/// Data values (Base) and characteristic gains (Char) are kept apart so the info text can show
	/// the Char share in green; armor, armorHp and armorRps hold the totals.
	/// </summary>
	protected int armorBase;
	//每点装甲提供的装甲值
	protected int armorChar;
	[HideInInspector]
	public int armor;
	[HideInInspector]
	public int armorHp;
	protected int armorHpBase;
	protected int armorHpChar;
	protected int armorRps;
	protected int armorRpsBase;
	protected int armorRpsChar;
	/// <summary>
	/// Current armor points: Start fills this, TakeDamage lowers it and Update raises it back
	/// toward armorHp.
	/// </summary>
	[HideInInspector]
	public int curArmorHp;
    private Unit m_myUnit;
	
	/// <summary>
	/// Set from Broken until Repair. While set, IsWork is false and Update uses the faster repair
	/// regrowth.
	/// </summary>
	public bool inRepiar = false;
    private const float RECOVERY_CYCLE = 2f;  //恢复周期
    private const float RECOVERY_STOP_ON_DAMAGE = 0f;//受伤停止恢复时间
    private const float RECOVERY_FACTOR_IN_REPAIR = 2f;//   修复装甲时，装甲恢复的倍数

    /// <summary>
    /// m_RTimer counts down to the next regrowth step; normal regrowth waits while m_StartRTimer is
    /// above zero.
    /// </summary>
    private float m_RTimer = 0f;
    private float m_StartRTimer = 0f;
    			
	protected ResistanceList resistanceList = new ResistanceList();
	protected ResistanceListInfo resistanceListInfo = new ResistanceListInfo();
    private UnitGainInfo m_Info = new UnitGainInfo();
    private ShieldGainInfo shieldGainInfo = new ShieldGainInfo();
	
	protected List<IndicatorEffect> m_Indicator = new List<IndicatorEffect>();
	
	void Start()
	{
		// Uses whatever armorHp holds at this moment.
		curArmorHp = armorHp;
	}

	/// <summary>
	/// 计算自身属性（由Part.CalAttribute调用）
	/// </summary>
	public void MC_CalAttributeAtPart()
	{
        Part part = GetComponent<Part>();

        m_myUnit = part.unit;

        // All three elements are looked up by this object's name: base values, per-star additions
        // and per-level additions.
        XmlElement e = PartDefine.GetBaseAttrInfo(transform.name);
        XmlElement e_st = PartDefine.GetStarUpAdd(transform.name);
        XmlElement e_lv = PartDefine.GetLevelUpAdd(transform.name);

        armorBase = VSUtils.ReadAttrInt(e, "armor");
        armorRps = VSUtils.ReadAttrInt(e, "armorRps");
        armorHpBase = VSUtils.ReadAttrInt(e, "armorHp");

        // The per-level value is scaled by level - 1, so level 1 adds nothing, and each product is
        // truncated. Example: armor 100 at level 4 with 12.5 per level gives 100 + (int)37.5 =
        // 137.
        armorBase += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_lv,"armor"));
        armorRps += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_lv,"armorRps"));
        armorHpBase += (int)((part.level - 1) * VSUtils.ReadAttrFloat(e_lv, "armorHp"));


        // Stars scale fully, so star 0 adds nothing; star 2 with 7.5 per star adds 15.
        armorBase += (int)(part.star * VSUtils.ReadAttrFloat(e_st, "armor"));
        armorRps += (int)(part.star * VSUtils.ReadAttrFloat(e_st,"armorRps"));
        armorHpBase += (int)(part.star * VSUtils.ReadAttrFloat(e_st, "armorHp"));

		// ArmorHp percent gains are computed from armorHpBase.
		armorChar = part.charList.GetCharGainInt(CharType.ArmorAdd,CharType.ArmorAddPercent,armorBase);
		armorHpChar = part.charList.GetCharGainInt(CharType.ArmorHpAdd,CharType.ArmorHpAddPercent,armorHpBase);
		// The rate gain is read from one CharType with no base value, unlike armor and armor HP.
		armorRpsChar = part.charList.GetCharGainInt(CharType.ArmorRpsAdd);

        armor = armorBase + armorChar;
        armorHp = armorHpBase + armorHpChar;
        // The rate from the data files is kept and the upgrade gain is added to it.
        armorRps += armorRpsChar;

        m_Info.Load(e, e_lv, e_st, part);

        shieldGainInfo.Load(e, e_lv, e_st, part);

        // Without a unit the totals are still set, but no gain info is added to a unit.
        if (m_myUnit != null)
        {
            m_myUnit.mainInfo.Add(m_Info);
            m_myUnit.shieldInfo.Add(shieldGainInfo);
        }

		// Only the upgrade resistances are loaded.
		resistanceListInfo.LoadCharArmor (part);
		// Apply writes each entry, clamped to 0..100, into resistanceList, which TakeDamage passes
		// to AttackInfo.
		resistanceListInfo.Apply (resistanceList);
	}

	/// <summary>
	/// 计算（来自Unit）
	/// </summary>
	public void MC_CalAttributeAtUnit(XmlDocument doc)
	{
        // This repeats the part computation, but the data come from the MainFrame entries of the
        // given document, the Unit is this object's own component, and no gain info is registered.
        m_myUnit = this.GetComponent<Unit>();

        Part part = this.GetComponent<Part>();

        XmlElement e = SimpleUnitDefine.GetBaseAttrInfo(doc, PartType.MainFrame);
        XmlElement e_lv = SimpleUnitDefine.GetLevelUpAdd(doc, PartType.MainFrame);
        XmlElement e_st = SimpleUnitDefine.GetStarUpAdd(doc, PartType.MainFrame);

        armorBase = VSUtils.ReadAttrInt(e, "armor");
        armorRps = VSUtils.ReadAttrInt(e, "armorRps");
        armorHpBase = VSUtils.ReadAttrInt(e, "armorHp");

        armorBase += (int)((part.level - 1) * VSUtils.ReadAttrFloat(e_lv, "armor"));
        armorRps += (int)((part.level - 1) * VSUtils.ReadAttrFloat(e_lv, "armorRps"));
        armorHpBase += (int)((part.level - 1) * VSUtils.ReadAttrFloat(e_lv, "armorHp"));


        armorBase += (int)(part.star * VSUtils.ReadAttrFloat(e_st, "armor"));
        armorRps += (int)(part.star * VSUtils.ReadAttrFloat(e_st, "armorRps"));
        armorHpBase += (int)(part.star * VSUtils.ReadAttrFloat(e_st, "armorHp"));

        armorChar = part.charList.GetCharGainInt(CharType.ArmorAdd, CharType.ArmorAddPercent, armorBase);
        armorHpChar = part.charList.GetCharGainInt(CharType.ArmorHpAdd, CharType.ArmorHpAddPercent, armorHpBase);
        armorRpsChar = part.charList.GetCharGainInt(CharType.ArmorRpsAdd);

        armor = armorBase + armorChar;
        armorHp = armorHpBase + armorHpChar;
        armorRps += armorRpsChar;

        resistanceListInfo.LoadCharArmor (part);
		resistanceListInfo.Apply (resistanceList);
	}

	/// <summary>
	/// 写提示
	/// </summary>
    public void MC_WriteInfoText(PartInfoText pi)
    {
		// Order of lines: defence header, resistance lines (null for empty ones), armor, armor HP
		// and rate when positive, then the unit and shield gain lines.
		pi.Add(CibaLocalization.Get("DefenceType","Name")+ " " + CibaLocalization.Get("DefenceType","Armor"));
		
		for(int i=0;i<resistanceListInfo.Length;i++)
		{
			pi.Add(resistanceListInfo.ToInfoText(i));
		}
		
        if (armor > 0)
        {
            // Example: armor 137 with armorChar 20 shows 137 followed by a green (+20).
            pi.Add(Const.AttributeText("Armor", armor.ToString() + (armorChar > 0 ? string.Format("<color=#00ff00ff>(+{0})</color>", armorChar) : string.Empty)));
		}
        if (armorHp > 0)
        {
            pi.Add(Const.AttributeText("ArmorHp", armorHp.ToString() + (armorHpChar > 0 ? string.Format("<color=#00ff00ff>(+{0})</color>", armorHpChar) : string.Empty)));
        }
        if (armorRps > 0)
        {
            pi.Add(Const.AttributeText("ArmorRps", armorRps.ToString() + (armorRpsChar > 0 ? string.Format("<color=#00ff00ff>(+{0})</color>", armorRpsChar) : string.Empty)));
		}

        m_Info.ToInfoText(pi);
        shieldGainInfo.ToInfoText(pi);
    }

    /// <summary>
    /// These three helpers build the same strings as the matching lines above, without the
    /// positive-value check.
    /// </summary>
    public string ToArmorText()
    {
        return Const.AttributeText("Armor", armor.ToString() + (armorChar > 0 ? string.Format("<color=#00ff00ff>(+{0})</color>", armorChar) : string.Empty));
    }
    public string ToArmorHpText()
    {
        return Const.AttributeText("ArmorHp", armorHp.ToString() + (armorHpChar > 0 ? string.Format("<color=#00ff00ff>(+{0})</color>", armorHpChar) : string.Empty));
    }
    public string ToArmorRpsText()
    {
        return Const.AttributeText("ArmorRps", armorRps.ToString() + (armorRpsChar > 0 ? string.Format("<color=#00ff00ff>(+{0})</color>", armorRpsChar) : string.Empty));
    }

    /// <summary>
    /// 间隔时间
    /// </summary>
    public void Update()
    {
        // Timers are frozen while paused or outside battle.
        if (Common.pause || !Common.isInBattle)
            return;

        // The start timer counts down each frame, and the branches below count down m_RTimer.
        if (m_StartRTimer > 0f)
            m_StartRTimer -= Time.deltaTime;

        // While broken, regrowth uses armorRps times RECOVERY_FACTOR_IN_REPAIR, or 5 per second if
        // the rate is not positive. Example: rate 10 adds (int)(2 * 10 * 2) = 40 points per step,
        // so 400 max armor returns after ten steps.
        if (inRepiar)
        {
            float rpsSpeed = this.armorRps;
            if(rpsSpeed <= 0f)
            {
                rpsSpeed = 5f;
            }
            m_RTimer -= Time.deltaTime;
            // Adding a cycle instead of resetting carries over the frame's overshoot, keeping
            // steps two seconds apart on average.
            if (m_RTimer < 0f)
            {
                m_RTimer += RECOVERY_CYCLE;
                this.curArmorHp += (int)(RECOVERY_CYCLE * rpsSpeed * RECOVERY_FACTOR_IN_REPAIR);
                // Repair ends the broken state and sets armor exactly to armorHp.
                if (this.curArmorHp >= this.armorHp)
                {
                    this.Repair(); //修复
                }
            }
        }
        else if (m_StartRTimer <= 0f)
        {
            // Regrowth needs a positive rate, and the clamp keeps armor at most armorHp. Example:
            // rate 3 adds 6 points per step.
            m_StartRTimer = 0f;
            if(this.armorRps > 0)
            {
                m_RTimer -= Time.deltaTime;
                if (m_RTimer < 0f)
                {
                    m_RTimer += RECOVERY_CYCLE;
                    this.curArmorHp += (int)(RECOVERY_CYCLE * this.armorRps);
                    if (this.curArmorHp > this.armorHp)
                        this.curArmorHp = this.armorHp;
                }
            }
        }
    }

    /// <summary>
    /// 受到攻击
    /// fromPart : 可能为null
    /// </summary>
    public int TakeDamage(int damage,AttackInfo info, bool crit, Vector3 attackPos,Unit fromUnit,IDamageSource damageSource)
    {
        // Returns 0 outside battle, on a dodge, for non-positive damage, or when armor blocks
        // everything.
        if (!Common.isInBattle)
            return 0;

        // Dodge is a percentage scaled by DodgeProbScale, and 99.999 or more always dodges.
        // Example: dodge 40 against energy damage gives 30, so a roll below 30 on 0..100 dodges.
        // This runs before the damage check.
        if (m_myUnit.dodge > 0)
        {
            float prob = m_myUnit.dodge;

            prob *= DodgeProbScale.Get(info.damageType);

            if (prob >= 99.999f || UnityEngine.Random.Range(0f, 100f) < prob)//闪避
            {
                BattleTextPopManager.DrawGoodState(CibaLocalization.GetScene("Dodge"), m_myUnit.faction, attackPos, false);
                return 0;
            }
        }
		
		if(damage <= 0)
			return 0;

        int armorDamage;
        // Gets current and maximum points, the armor value and the clamped resistances. It returns
        // the caller's damage and gives the armor loss in armorDamage.
        int descDamage = AttackInfo.DamageOnArmor(damage,info, curArmorHp, this.armorHp, this.armor, resistanceList, out armorDamage);

        m_myUnit.OnArmorDamageBy(fromUnit, damageSource, armorDamage);

        if(descDamage == 0 && armorDamage == 0)
        {
            BattleTextPopManager.DrawGoodState(CibaLocalization.GetScene("ArmorBlock"), m_myUnit.faction, attackPos, false);
            return 0;
        }

        if(armorDamage > 0)
        {
            BattleTextPopManager.DrawDamageArmor(armorDamage, m_myUnit.faction, attackPos, false);
        }

        // Every hit that leaves points at or below zero calls Broken, which restarts the repair
        // timer.
        curArmorHp -= armorDamage;
        if (curArmorHp <= 0)
        {
            this.Broken(attackPos);//已损坏
        }
        return descDamage;
    }
	
	/// <summary>
	/// 直接销毁
	/// </summary>
	public void DestoryArmor()
	{
        // Zeroes armor without entering the broken state or showing text.
        this.curArmorHp = 0;
	}

    /// <summary>
    /// 完好的
    /// </summary>
    public void Repair()
    {
        this.inRepiar = false;
        this.m_RTimer = RECOVERY_CYCLE;
        curArmorHp = armorHp;

        // The popup appears at this object's position, not at an attack point.
        BattleTextPopManager.DrawGoodState(CibaLocalization.GetScene("ArmorRepair"), m_myUnit.faction, this.transform.position, false);
    }

    /// <summary>
    /// 损坏
    /// </summary>
    public void Broken(Vector3 attackPos)
    {
        this.curArmorHp = 0;

        BattleTextPopManager.DrawBadState(CibaLocalization.GetScene("ArmorBroken"), m_myUnit.faction, attackPos, true);

        this.inRepiar = true;
        // The first repair step comes a full RECOVERY_CYCLE after breaking.
        this.m_RTimer = RECOVERY_CYCLE;
    }

    public bool IsWork()
    {
        // During repair regrowth, curArmorHp is positive but this stays false until Repair.
        return this.curArmorHp > 0 && !this.inRepiar;
    }
}
