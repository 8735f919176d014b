/*
 * Holds the attack stats of one weapon, simple unit or skill, and turns them into damage. Loading
 * reads an XML bullet page and element attributes first, then level and star growth into the *Base
 * fields, then trait gains from a Part's charList into the *Char fields, and _Apply sums each pair
 * into the plain field and caps it. The plain fields feed the estimated damage and dps, the
 * per-hit roll in GetAttackDamage, and AttackOn, which sends a hit through shield, armor and unit.
 * Static helpers scale damage against defence or armor, and the To*Text methods format the stats
 * for display.
 */
using System;
using System.Xml;
using UnityEngine;

public class AttackInfo
{
	/// <summary>
	/// Bonus percents indexed by DefenceType cast to int; DamageOnArmor reads slot 7. Filled from
	/// damageType and the part's traits during each Load method.
	/// </summary>
	public AntiList antiList = new AntiList();

	public DamageType damageType;

	public DamageMode damageMode;

	/// <summary>
	/// Effective value, written by _Apply as fireRateBase plus fireRateChar. The other
	/// Base/Char/plain triplets below follow the same pattern: Base comes from XML plus growth,
	/// Char from traits.
	/// </summary>
	public float fireRate;

	public float fireRateBase;

	public float fireRateChar;

	public int attackCount = 1;

	public int attackCountBase = 1;

	public int attackCountChar = 1;

	/// <summary>
	/// Divisor of attack in the DPC formulas and texts; with the default 0.5, attack 10 counts as
	/// 20. It stays 0.5 unless the base XML gives a dsc.
	/// </summary>
	public float dsc = 0.5f;

	public float cooldown;

	public float cooldownBase;

	public float cooldownChar;

	public float duration;

	public float durationBase;

	public float durationChar;

	public int attack;

	public int attackBase;

	public int attackChar;

	/// <summary>
	/// Percent bonus on armorConsume in DamageOnArmor; _LoadChar overwrites the default of 1 with a
	/// trait gain, or with 0 when there is no part.
	/// </summary>
	public float armorDestroy = 1f;

	public float armorPenetration;

	public float armorPenetrationBase;

	public float armorPenetrationChar;

	public bool armorIgnore;

	public float defencePenetration;

	public float defencePenetrationBase;

	public float defencePenetrationChar;

	/// <summary>
	/// Percent chance, capped at 60 by _Apply.
	/// </summary>
	public float critProb;

	public float critProbBase;

	public float critProbChar;

	public float critAttackAddPercent;

	public float critAttackAddPercentBase;

	public float critAttackAddPercentChar;

	public bool backHitCrit;

	public float backHitCritAttackAddPercent;

	public MissileType missileType;

	/// <summary>
	/// The -1 values stay unless the bullet page or element attributes supply a value.
	/// </summary>
	public float bulletSpeed = -1f;

	public float bulletRotateSpeed = -1f;

	public float bulletDistance = -1f;

	/// <summary>
	/// Falls back to bulletDistance when the XML gives none or gives a value of zero or less.
	/// </summary>
	public float fireDistance;

	public float aoeRadius;

	public float attackArc = 60f;

	public Unit targetLocked;

	public Vector2 positionDest;

	public string debuffName = string.Empty;

	public string hitEffect;

	public string aoeEffect;

	/// <summary>
	/// Flag set; IsIgnore is true when any flag is shared with the tested type.
	/// </summary>
	public UnitType ignoreUnitType;

	/// <summary>
	/// When set, AttackOn calls Greed for a chance at battle money on each hit that reaches a unit.
	/// </summary>
	public bool greed;

	/// <summary>
	/// Substrings of the target unit's name; a match forces a crit in GetAttackDamage.
	/// </summary>
	public string[] critUnitKeys;

	/// <summary>
	/// Expected damage of one hit, by mode; any mode other than DPC or Normal gives 0.
	/// </summary>
	public float damage
	{
		get
		{
			if (damageMode == DamageMode.DPC)
			{
				return _GetDamage_DPC();
			}
			if (damageMode == DamageMode.Normal)
			{
				return _GetDamage_Normal();
			}
			return 0f;
		}
	}

	/// <summary>
	/// Expected damage per second, by the same mode dispatch as damage.
	/// </summary>
	public float dps
	{
		get
		{
			if (damageMode == DamageMode.DPC)
			{
				return _GetDPS_DPC();
			}
			if (damageMode == DamageMode.Normal)
			{
				return _GetDPS_Normal();
			}
			return 0f;
		}
	}

	public bool IsIgnore(UnitType type)
	{
		return (ignoreUnitType & type) != 0;
	}

	public bool IsIgnore(Unit unit)
	{
		return (ignoreUnitType & unit.unitType) != 0;
	}

	/// <summary>
	/// Scales attack by (200 + defencePenetration) / 200, then adds the crit amount weighted by
	/// critProb. Attack 100, penetration 50 gives 125; critAttackAddPercent 50 gives a crit of
	/// 187.5; critProb 20 adds 37.5, so 162.5.
	/// </summary>
	private float _GetDamage_Normal()
	{
		float baseDamage = attack;
		float penetrationBase = 200f;
		float penetrationScale = (penetrationBase + defencePenetration) / penetrationBase;
		baseDamage *= penetrationScale;
		float critDamage = baseDamage * (100f + critAttackAddPercent) / 100f;
		return baseDamage + critDamage * critProb / 100f;
	}

	/// <summary>
	/// Base is attack / dsc * duration: attack 10, dsc 0.5, duration 3 gives 60 before the
	/// penetration and crit scaling used in _GetDamage_Normal.
	/// </summary>
	private float _GetDamage_DPC()
	{
		float baseDamage = (float)attack / dsc * duration;
		float penetrationBase = 200f;
		float penetrationScale = (penetrationBase + defencePenetration) / penetrationBase;
		baseDamage *= penetrationScale;
		float critDamage = baseDamage * (100f + critAttackAddPercent) / 100f;
		return baseDamage + critDamage * critProb / 100f;
	}

	/// <summary>
	/// fireRate times attack, then the same penetration and crit scaling as _GetDamage_Normal.
	/// </summary>
	private float _GetDPS_Normal()
	{
		float baseDps = fireRate * (float)attack;
		float penetrationBase = 200f;
		float penetrationScale = (penetrationBase + defencePenetration) / penetrationBase;
		baseDps *= penetrationScale;
		float critDps = baseDps * (100f + critAttackAddPercent) / 100f;
		return baseDps + critDps * critProb / 100f;
	}

	/// <summary>
	/// attack / dsc scaled by the active fraction duration / (duration + cooldown); duration 3 and
	/// cooldown 1 keep 75% of it.
	/// </summary>
	private float _GetDPS_DPC()
	{
		float baseDps = (float)attack / dsc;
		baseDps *= duration / (duration + cooldown);
		float penetrationBase = 200f;
		float penetrationScale = (penetrationBase + defencePenetration) / penetrationBase;
		baseDps *= penetrationScale;
		float critDps = baseDps * (100f + critAttackAddPercent) / 100f;
		return baseDps + critDps * critProb / 100f;
	}

	/// <summary>
	/// MemberwiseClone is shallow, so the copy shares the same antiList, critUnitKeys array and
	/// targetLocked reference as this instance.
	/// </summary>
	public AttackInfo Copy()
	{
		AttackInfo copy = (AttackInfo)MemberwiseClone();
		return copy;
	}

	/// <summary>
	/// Looks up all four XML blocks by the part's transform name. The order is needed: _LoadInfo
	/// sets damageType before antiList.LoadBase reads it, and _LoadChar computes gains from the
	/// Base values that _LoadBase has just set.
	/// </summary>
	public void Load(Part part)
	{
		XmlElement baseAttrInfo = PartDefine.GetBaseAttrInfo(part.transform.name);
		XmlElement starUpAdd = PartDefine.GetStarUpAdd(part.transform.name);
		XmlElement levelUpAdd = PartDefine.GetLevelUpAdd(part.transform.name);
		XmlElement info = PartDefine.GetInfo(part.transform.name);
		_LoadInfo(info);
		antiList.LoadBase(damageType);
		antiList.LoadChar(part);
		antiList.Apply();
		_LoadBase(baseAttrInfo, levelUpAdd, starUpAdd, part.level, part.star);
		_LoadChar(part);
		_Apply();
	}

	/// <summary>
	/// Same sequence as Load, but the XML comes from a simple unit document and the level, star and
	/// traits from the unit's Part component.
	/// </summary>
	public void LoadSimpleUnit(XmlDocument doc, Unit unit)
	{
		XmlElement baseAttrInfo = SimpleUnitDefine.GetBaseAttrInfo(doc, PartType.Weapon);
		XmlElement starUpAdd = SimpleUnitDefine.GetStarUpAdd(doc, PartType.Weapon);
		XmlElement levelUpAdd = SimpleUnitDefine.GetLevelUpAdd(doc, PartType.Weapon);
		XmlElement weaponInfo = SimpleUnitDefine.GetWeaponInfo(doc);
		_LoadInfo(weaponInfo);
		Part part = unit.GetComponent<Part>();
		antiList.LoadBase(damageType);
		antiList.LoadCharSimpleUnit(part, damageType);
		antiList.Apply();
		_LoadBase(baseAttrInfo, levelUpAdd, starUpAdd, part.level, part.star);
		_LoadChar(part);
		_Apply();
	}

	/// <summary>
	/// Here node serves both as the info element and as the base stat element. The optional
	/// attrCharGain adds attack on top of the trait gain after _LoadChar and before _Apply, so it
	/// reaches the final attack.
	/// </summary>
	public void LoadSkill(XmlElement node, XmlElement levelUpAdd, XmlElement starUpAdd, Part part, int level, int star, SkillAttrCharGain attrCharGain)
	{
		_LoadInfo(node);
		antiList.LoadBase(damageType);
		antiList.LoadChar(part);
		antiList.Apply();
		_LoadBase(node, levelUpAdd, starUpAdd, level, star);
		_LoadChar(part);
		if (attrCharGain != null)
		{
			attackChar += attrCharGain.GetAttrGainInt("attack", attackBase);
		}
		_Apply();
	}

	/// <summary>
	/// Applies the named bullet page first, then the element's own attributes. Most attribute reads
	/// fall back to the current value, so a page value survives when the element does not repeat
	/// it.
	/// </summary>
	private void _LoadInfo(XmlElement e)
	{
		string pageKey = VSUtils.ReadAttrStr(e, "bullet", string.Empty);
		if (pageKey != string.Empty)
		{
			InfoBullet infoBullet = InfoBullet.Get(pageKey);
			aoeEffect = infoBullet.param.GetStr("aoeEffect", string.Empty);
			hitEffect = infoBullet.param.GetStr("hitEffect", string.Empty);
			// damageType falls back to Normal rather than to its prior value, and it is not read
			// from the element, so without a bullet page it stays unchanged.
			damageType = infoBullet.param.GetEnumCombin("damageType", DamageType.Normal);
			missileType = infoBullet.param.GetEnum("missileType", missileType);
			damageMode = infoBullet.param.GetEnum("damageMode", damageMode);
			bulletSpeed = infoBullet.param.GetFloat("speed", bulletSpeed);
			bulletRotateSpeed = infoBullet.param.GetFloat("rotateSpeed", bulletRotateSpeed);
			bulletDistance = infoBullet.param.GetFloat("distance", bulletDistance);
			attackArc = infoBullet.param.GetFloat("attackArc", attackArc);
		}
		aoeEffect = VSUtils.ReadAttrStr(e, "aoeEffect", aoeEffect);
		hitEffect = VSUtils.ReadAttrStr(e, "hitEffect", hitEffect);
		missileType = VSUtils.ReadAttrEnum(e, "missileType", missileType);
		ignoreUnitType = VSUtils.ReadAttrEnumCombin(e, "ignoreUnitType", ignoreUnitType);
		// critUnitKeys and debuffName are read with no fallback to their previous values, so each
		// load replaces them.
		critUnitKeys = CibaXmlUtils.ReadAttrStrList(e, "critUnitKeys", ',');
		debuffName = VSUtils.ReadAttrStr(e, "debuffName");
		damageMode = VSUtils.ReadAttrEnum(e, "damageMode", damageMode);
		bulletSpeed = VSUtils.ReadAttrFloat(e, "bulletSpeed", bulletSpeed);
		bulletRotateSpeed = VSUtils.ReadAttrFloat(e, "bulletRotateSpeed", bulletRotateSpeed);
		bulletDistance = VSUtils.ReadAttrFloat(e, "bulletDistance", bulletDistance);
		// The fallback is bulletDistance, not the previous fireDistance.
		fireDistance = VSUtils.ReadAttrFloat(e, "fireDistance", bulletDistance);
		aoeRadius = VSUtils.ReadAttrFloat(e, "aoeRadius", 0f);
		attackArc = VSUtils.ReadAttrFloat(e, "attackArc", attackArc);
	}

	/// <summary>
	/// Returns with all Base values untouched when e is null. Growth uses level - 1 and star: base
	/// attack 50 with +5 per level at level 4 gives 65, then +10 per star at star 2 gives 85. A
	/// level 1, star 0 part gets no growth.
	/// </summary>
	private void _LoadBase(XmlElement e, XmlElement e_levelup, XmlElement e_starup, int level, int star)
	{
		if (e == null)
		{
			return;
		}
		greed = VSUtils.ReadAttrBool(e, "greed");
		attackBase = VSUtils.ReadAttrInt(e, "attack");
		attackCountBase = VSUtils.ReadAttrInt(e, "attackCount");
		critProbBase = VSUtils.ReadAttrFloat(e, "critProb");
		critAttackAddPercentBase = VSUtils.ReadAttrFloat(e, "critAttackAddPercent");
		fireRateBase = VSUtils.ReadAttrFloat(e, "fireRate");
		// duration, cooldown and dsc keep their previous values when absent; the other reads here
		// pass no fallback.
		durationBase = VSUtils.ReadAttrFloat(e, "duration", durationBase);
		cooldownBase = VSUtils.ReadAttrFloat(e, "cooldown", cooldownBase);
		dsc = VSUtils.ReadAttrFloat(e, "dsc", dsc);
		defencePenetrationBase = VSUtils.ReadAttrFloat(e, "defencePenetration");
		armorPenetrationBase = VSUtils.ReadAttrFloat(e, "armorPenetration");
		// Repeats the fallback from _LoadInfo, so any value set in between still receives
		// bulletDistance when it is zero or less.
		if (fireDistance <= 0f)
		{
			fireDistance = bulletDistance;
		}
		if (e_levelup != null)
		{
			// The int casts truncate each growth step, so fractional per-level gains are lost.
			attackBase += (int)((float)(level - 1) * VSUtils.ReadAttrFloat(e_levelup, "attack"));
			attackCountBase += (int)((float)(level - 1) * VSUtils.ReadAttrFloat(e_levelup, "attackBase"));
			critProbBase += (float)(level - 1) * VSUtils.ReadAttrFloat(e_levelup, "critProb");
			critAttackAddPercentBase += (float)(level - 1) * VSUtils.ReadAttrFloat(e_levelup, "critAttackAddPercent");
			fireRateBase += (float)(level - 1) * VSUtils.ReadAttrFloat(e_levelup, "fireRate");
			durationBase += (float)(level - 1) * VSUtils.ReadAttrFloat(e_levelup, "duration", 0f);
			// Cooldown growth is subtracted, so positive XML values shorten the cooldown as level
			// rises.
			cooldownBase -= (float)(level - 1) * VSUtils.ReadAttrFloat(e_levelup, "cooldown", 0f);
			defencePenetrationBase += (int)((float)(level - 1) * VSUtils.ReadAttrFloat(e_levelup, "defencePenetration"));
			armorPenetrationBase += (int)((float)(level - 1) * VSUtils.ReadAttrFloat(e_levelup, "armorPenetration"));
		}
		if (e_starup != null)
		{
			attackBase += (int)((float)star * VSUtils.ReadAttrFloat(e_starup, "attack"));
			attackCountBase += (int)((float)star * VSUtils.ReadAttrFloat(e_starup, "attackBase"));
			critProbBase += (float)star * VSUtils.ReadAttrFloat(e_starup, "critProb");
			critAttackAddPercentBase += (float)star * VSUtils.ReadAttrFloat(e_starup, "critAttackAddPercent");
			fireRateBase += (float)star * VSUtils.ReadAttrFloat(e_starup, "fireRate");
			durationBase += (float)star * VSUtils.ReadAttrFloat(e_starup, "duration", 0f);
			cooldownBase -= (float)star * VSUtils.ReadAttrFloat(e_starup, "cooldown", 0f);
			defencePenetrationBase += (float)star * VSUtils.ReadAttrFloat(e_starup, "defencePenetration");
			armorPenetrationBase += (float)star * VSUtils.ReadAttrFloat(e_starup, "armorPenetration");
		}
	}

	/// <summary>
	/// Fills the *Char gains from the part's traits. Several gains are relative to the Base values,
	/// so _LoadBase must run first. With no part, the gains are reset instead.
	/// </summary>
	private void _LoadChar(Part part)
	{
		if (part != null)
		{
			attackChar = part.charList.GetCharGainInt(CharType.WeaponAttackAdd, CharType.WeaponAttackAddPerent, attackBase);
			attackCountChar = part.charList.GetCharGainInt(CharType.WeaponAttackCountAdd);
			critProbChar = part.charList.GetCharGainFloat(CharType.WeaponCritProbAdd);
			critAttackAddPercentChar = part.charList.GetCharGainFloat(CharType.WeaponCritAttackAddPercent);
			armorPenetration = part.charList.GetCharGainFloat(CharType.WeaponArmorPenetrate);
			armorDestroy = part.charList.GetCharGainFloat(CharType.WeaponArmorDestroy);
			armorIgnore = part.charList.GetCharBool(CharType.WeaponArmorIgnore);
			backHitCrit = part.charList.GetCharBool(CharType.WeaponBackHitCrit);
			backHitCritAttackAddPercent = part.charList.GetCharGainFloat(CharType.WeaponBackHitCritAttackAddPercent);
			fireRateChar = part.charList.GetCharGainFloat(CharType.None, CharType.WeaponRateAddPerent, fireRateBase);
			durationChar = part.charList.GetCharGainFloat(CharType.WeaponDurationAdd, CharType.WeaponDurationAddPercent, durationBase);
			// The reduction is negated so _Apply can add it. Magnitudes under 0.01 snap to 0,
			// which also hides the cooldown suffix in ToInfoText.
			cooldownChar = 0f - part.charList.GetCharGainFloat(CharType.WeaponCooldownReduce, CharType.WeaponCooldownReducePercent, cooldownBase);
			if (Mathf.Abs(cooldownChar) < 0.01f)
			{
				cooldownChar = 0f;
			}
			defencePenetrationChar = part.charList.GetCharGainFloat(CharType.WeaponDefencePenetrate);
			armorPenetrationChar = part.charList.GetCharGainFloat(CharType.WeaponArmorPenetrate);
			return;
		}
		attackChar = 0;
		attackCountChar = 0;
		critProbChar = 0f;
		critAttackAddPercentChar = 0f;
		armorPenetration = 0f;
		armorDestroy = 0f;
		armorIgnore = false;
		defencePenetration = 0f;
		backHitCrit = false;
		backHitCritAttackAddPercent = 0f;
		durationChar = 0f;
		cooldownChar = 0f;
		defencePenetrationChar = 0f;
		armorPenetrationChar = 0f;
	}

	/// <summary>
	/// Sums each Base and Char pair into the effective field. Only upper caps apply: critProb 60,
	/// and 100 for both penetrations.
	/// </summary>
	private void _Apply()
	{
		attack = attackChar + attackBase;
		attackCount = attackCountBase + attackCountChar;
		critAttackAddPercent = critAttackAddPercentBase + critAttackAddPercentChar;
		fireRate = fireRateBase + fireRateChar;
		critProb = critProbBase + critProbChar;
		duration = durationBase + durationChar;
		cooldown = cooldownBase + cooldownChar;
		defencePenetration = defencePenetrationBase + defencePenetrationChar;
		armorPenetration = armorPenetrationBase + armorPenetrationChar;
		if (critProb > 60f)
		{
			critProb = 60f;
		}
		if (defencePenetration > 100f)
		{
			defencePenetration = 100f;
		}
		if (armorPenetration > 100f)
		{
			armorPenetration = 100f;
		}
	}

	/// <summary>
	/// The multiplier is 1 + (100 + add) / 100, so an add of 0 doubles the attack. baseAttack 100
	/// with add 50 gives (int)(100 * 2.5) = 250.
	/// </summary>
	public static int CalcCritAttack(int baseAttack, float critAttackAddPercent)
	{
		float critBonusPercent = 100f + critAttackAddPercent;
		return (int)((float)baseAttack * (1f + critBonusPercent * 0.01f));
	}

	/// <summary>
	/// True when the attack direction points roughly along the target's facing. For unit vectors,
	/// 0.17 means less than about 80 degrees apart. A zero direction is never counted as from
	/// behind.
	/// </summary>
	public static bool IsAttackBack(Vector3 attackDir, Unit dstUnit)
	{
		if (attackDir.Equals(Vector3.zero))
		{
			return false;
		}
		return Vector3.Dot(attackDir, dstUnit.faceDir) > 0.17;
	}

	public static bool IsAttackBack(Vector3 attackDir, Part dstPart)
	{
		if (attackDir.Equals(Vector3.zero))
		{
			return false;
		}
		return Vector3.Dot(attackDir, dstPart.GetDirVector()) > 0.17;
	}

	/// <summary>
	/// True when the damage and defence flag sets share any bit.
	/// </summary>
	public static bool IsAnti(DamageType damageType, DefenceType defenceType)
	{
		return ((uint)damageType & (uint)defenceType) != 0;
	}

	/// <summary>
	/// Scales by (100 + anti) / 100, by resistance, and by attack / (attack + effective defence).
	/// Anti 20 gives 1.2; with resist 0 the resistance factor is 1; attack 100, penetration 50 and
	/// defence 50 give an effective defence of 25 and a factor of 0.8; input 100 then yields
	/// ceil(96) = 96.
	/// </summary>
	public static int DamageOnDefence(int damageInput, AttackInfo info, int defence, DefenceType type, ResistanceList resistanceList)
	{
		float antiPercent = info.antiList[(int)type];
		float antiScale = 100f + antiPercent;
		antiScale *= 0.01f;
		float resist = resistanceList[info.damageType];
		float resistScale = 1f - resist / (150f - 50f * (float)defence / (float)(defence + 50) + antiPercent * 0.1f);
		float attackValue = info.attack;
		float effectiveDefence = (100f - info.defencePenetration) * 0.01f * (float)defence;
		// Guards against a negative effective defence, for example from a negative defence value.
		if (effectiveDefence < 0f)
		{
			effectiveDefence = 0f;
		}
		return (int)Mathf.Ceil(antiScale * resistScale * (float)damageInput * (attackValue / (attackValue + effectiveDefence)));
	}

	/// <summary>
	/// Armor blocks a share that shrinks as armor HP falls: full HP blocks all effective armor,
	/// empty HP blocks half. Input 100, no resist or anti, armor 40 at full HP and attack 100 block
	/// 40, so the result is ceil(100 * 0.6 * 100 / 140) = 43, and armorConsume = (int)(71.4 * (1 +
	/// armorDestroy / 100)).
	/// </summary>
	public static int DamageOnArmor(int damageInput, AttackInfo info, int curArmorHp, int maxArmorHp, int armor, ResistanceList resistanceList, out int armorConsume)
	{
		// Armor is bypassed entirely, and no armor HP is consumed.
		if (info.armorIgnore)
		{
			armorConsume = 0;
			return damageInput;
		}
		float antiPercent = info.antiList[7];
		float antiScale = 100f + antiPercent;
		antiScale *= 0.01f;
		float resist = resistanceList[info.damageType];
		float resistScale = 1f - resist / (150f - 50f * (float)armor / (float)(armor + 50) + antiPercent * 0.1f);
		int attackValue = info.attack;
		float effectiveArmor = (100f - info.armorPenetration) * 0.01f * (float)armor;
		float scaledDamage = (float)damageInput * resistScale * antiScale;
		float armorBlock = ((float)curArmorHp / (float)maxArmorHp * 0.5f + 0.5f) * effectiveArmor;
		armorConsume = 0;
		int result = 0;
		// When the scaled damage does not exceed the block, the result and the consumed armor both
		// stay 0.
		if (scaledDamage > armorBlock)
		{
			result = Mathf.CeilToInt((float)damageInput * ((scaledDamage - armorBlock) / scaledDamage) * (float)attackValue / ((float)attackValue + armorBlock));
			armorConsume = (int)(scaledDamage * (float)attackValue / ((float)attackValue + effectiveArmor) * (1f + info.armorDestroy * 0.01f));
		}
		return result;
	}

	/// <summary>
	/// Instance form of CalcCritAttack, using this attack's values.
	/// </summary>
	public int GetCritAttack()
	{
		float critBonusPercent = 100f + critAttackAddPercent;
		return (int)((float)attack * (1f + critBonusPercent * 0.01f));
	}

	/// <summary>
	/// Adds backHitCritAttackAddPercent to the crit bonus; with that bonus at 0 it equals
	/// GetCritAttack.
	/// </summary>
	public int GetCritAttackFromBack()
	{
		float critBonusPercent = 100f + critAttackAddPercent + backHitCritAttackAddPercent;
		return (int)((float)attack * (1f + critBonusPercent * 0.01f));
	}

	/// <summary>
	/// Checks in order: a forced back crit, then a critUnitKeys match on the target unit's name,
	/// then a random roll against critProb. Every crit path returns GetCritAttackFromBack, so the
	/// back bonus applies to all crits from this method.
	/// </summary>
	public int GetAttackDamage(ref TargetPick pick, bool isBack, out bool crit)
	{
		if (backHitCrit && isBack)
		{
			int critAttackFromBack = GetCritAttackFromBack();
			crit = true;
			return critAttackFromBack;
		}
		if (critUnitKeys != null && critUnitKeys.Length > 0)
		{
			Unit ownUnit = pick.GetOwnUnit();
			string[] keys = critUnitKeys;
			foreach (string key in keys)
			{
				if (ownUnit.unitName.Contains(key))
				{
					int critAttackFromBack = GetCritAttackFromBack();
					crit = true;
					return critAttackFromBack;
				}
			}
		}
		int result;
		if (critProb <= 0f)
		{
			result = attack;
			crit = false;
		}
		else if (critProb >= 99.999f || UnityEngine.Random.Range(0f, 100f) < critProb)
		{
			result = GetCritAttackFromBack();
			crit = true;
		}
		else
		{
			result = attack;
			crit = false;
		}
		return result;
	}

	/// <summary>
	/// Runs the attacker's buff hooks and the damage source hook, then lets a working shield absorb
	/// the hit first. Only a positive leftover goes on, without crit, to the armor and unit. With
	/// no owning unit, only the hit effect is shown.
	/// </summary>
	public void AttackOn(TargetPick pick, Vector3 attackFromPos, Unit fromUnit, string hitEffectName, int fromFaction, IDamageSource damageSource = null)
	{
		if (fromUnit != null && fromUnit.isValid)
		{
			fromUnit.buffList.OnAttackOn(pick, damageSource);
		}
		if (damageSource != null)
		{
			damageSource.OnAttackOn(pick);
		}
		Unit ownUnit = pick.GetOwnUnit();
		if (ownUnit == null)
		{
			EffectManager.CreateHitEffect(hitEffectName, fromFaction, pick.point);
			return;
		}
		if (greed)
		{
			Greed(fromUnit, pick.point);
		}
		bool crit;
		int hitDamage;
		int shieldLeftover = 0;
		if (pick.shield != null && pick.shield.IsWork())
		{
			hitDamage = GetAttackDamage(ref pick, false, out crit);
			shieldLeftover = pick.shield.TakeDamage(hitDamage, this, crit, pick.point, fromUnit, damageSource);
			if (hitEffectName != null)
			{
				EffectManager.CreateHitEffect(hitEffectName, fromFaction, pick.point, pick.GetOwnUnit().tempEffectNode);
			}
			// A fully absorbed hit ends here, so no debuff is applied and no money roll happens
			// after the shield.
			if (shieldLeftover <= 0)
			{
				return;
			}
		}
		if (debuffName != null && fromUnit != null && fromUnit.isValid)
		{
			Buff.CreateAndAdd(ownUnit, fromUnit, debuffName);
		}
		if (pick.unit != null)
		{
			// isBack is fixed to false, so GetAttackDamage never takes its backHitCrit branch on
			// this path.
			bool isBack = false;
			if (shieldLeftover > 0)
			{
				hitDamage = shieldLeftover;
				crit = false;
			}
			else
			{
				hitDamage = GetAttackDamage(ref pick, isBack, out crit);
			}
			// For a plain unit pick, the unit's single armor reduces the damage before the unit
			// takes it.
			Armor armor = (pick.unit as SimpleUnit).armor;
			if (armor != null)
			{
				hitDamage = armor.TakeDamage(hitDamage, this, crit, pick.point, fromUnit, damageSource);
			}
			if (hitDamage > 0)
			{
				pick.unit.TakeDamage(hitDamage, this, crit, pick.point, fromUnit, damageSource);
			}
			if (hitEffectName != null)
			{
				EffectManager.CreateHitEffect(hitEffectName, fromFaction, pick.point, pick.GetOwnUnit().tempEffectNode);
			}
		}
		else if (pick.part != null && pick.part.unit != null && pick.part.unit.isValid)
		{
			AssembleUnit unit = pick.part.unit;
			bool isBack = false;
			if (shieldLeftover > 0)
			{
				hitDamage = shieldLeftover;
				crit = false;
			}
			else
			{
				hitDamage = GetAttackDamage(ref pick, isBack, out crit);
			}
			// Picks the armor plate by the angle from the unit's up vector to the attacker. Angles
			// from -120 to 0 hit the left plate (0 itself also goes left), angles above 0 and
			// below 120 hit the right plate, and all others hit the back; -45 hits left and 150
			// hits back.
			Vector3 up = unit.up;
			Vector3 toAttacker = attackFromPos - unit.position;
			float attackAngle = CibaDir2D.Angle(toAttacker, up);
			if (attackAngle <= 0f && attackAngle >= -120f)
			{
				if (unit.armorLeft != null && unit.armorLeft.IsWork())
				{
					hitDamage = unit.armorLeft.TakeDamage(hitDamage, this, crit, pick.point, fromUnit, damageSource);
				}
			}
			else if (attackAngle >= 0f && attackAngle < 120f)
			{
				if (unit.armorRight != null && unit.armorRight.IsWork())
				{
					hitDamage = unit.armorRight.TakeDamage(hitDamage, this, crit, pick.point, fromUnit, damageSource);
				}
			}
			else if (unit.armorBack != null && unit.armorBack.IsWork())
			{
				hitDamage = unit.armorBack.TakeDamage(hitDamage, this, crit, pick.point, fromUnit, damageSource);
			}
			if (hitDamage > 0)
			{
				pick.ownUnit.TakeDamage(hitDamage, this, crit, pick.point, fromUnit, damageSource);
			}
			// The effect is skipped after a shield hit, because the shield branch already created
			// one.
			if (hitEffectName != null && shieldLeftover <= 0)
			{
				EffectManager.CreateHitEffect(hitEffectName, fromFaction, pick.point, pick.ownUnit.tempEffectNode);
			}
		}
	}

	/// <summary>
	/// Pays money only in battle, only for a valid attacker with playerId 0, and only when a 0–100
	/// roll is under the greed probability. The amount depends on the attacker's level and is added
	/// to the battle's money and shown as pop-up text.
	/// </summary>
	private void Greed(Unit fromUnit, Vector3 pos)
	{
		if (Common.isInBattle && greed && fromUnit != null && fromUnit.isValid && fromUnit.playerId == 0 && UnityEngine.Random.Range(0f, 100f) < VSGlobalBattle.GetGreedProb(true))
		{
			int greedMoney = VSGlobalBattle.GetGreedMoney(fromUnit.level);
			VS2BattleMain.instance.moneyBattleGet += greedMoney;
			string content = CibaLocalization.FormatScene("ItemMoney", greedMoney);
			BattleTextPopManager.Draw(content, Color.white, pos, true);
		}
	}

	/// <summary>
	/// The green suffix shows the trait gain only when it is positive.
	/// </summary>
	public string ToAttackText()
	{
		return Const.AttributeText("Attack", attack + ((attackChar > 0) ? $"<color=#00ff00ff>(+{attackChar})</color>" : string.Empty));
	}

	public string ToFireRateText()
	{
		return Const.AttributeText("FireRate", F2(fireRate) + ((fireRateChar > 0f) ? $"<color=#00ff00ff>(+{F2(fireRateChar)})</color>" : string.Empty));
	}

	public string ToCritProbText()
	{
		string text = Const.AttributeText("CritProb", F2(critProb) + "%" + ((critProbChar > 0f) ? $"<color=#00ff00ff>(+{F2(critProbChar)}%)</color>" : string.Empty));
		return text;
	}

	public string ToCritAttackAddText()
	{
		string text = Const.AttributeText("CritAttackAddPercent", F2(100f + critAttackAddPercent) + "%" + ((critAttackAddPercentChar > 0f) ? $"<color=#00ff00ff>(+{F2(critAttackAddPercentChar)}%)</color>" : string.Empty));
		return text;
	}

	/// <summary>
	/// Shows attack / dsc truncated: attack 10 with dsc 0.5 shows 20.
	/// </summary>
	public string ToAttackDPCText()
	{
		return Const.AttributeText("AttackDPC", ((int)((float)attack / dsc)).ToString() + ((attackChar > 0) ? $"<color=#00ff00ff>(+{(int)((float)attackChar / dsc)})</color>" : string.Empty));
	}

	/// <summary>
	/// Share of each cycle that is active: duration 3 and cooldown 1 show 75%.
	/// </summary>
	public string ToCoolRateText()
	{
		float coolRatePercent = duration / (duration + cooldown) * 100f;
		return Const.AttributeText("CoolRate", coolRatePercent.ToString("f0") + "%");
	}

	public string ToFireDistanceText()
	{
		return Const.AttributeText("FireDistance", fireDistance.ToString());
	}

	public string ToDefencePenetrationText()
	{
		return Const.AttributeText("DefencePenetration", F2(defencePenetration) + "%" + ((defencePenetrationChar > 0f) ? $"<color=#00ff00ff>(+{F2(defencePenetrationChar)}%)</color>" : string.Empty));
	}

	public string ToArmorPenetrationText()
	{
		return Const.AttributeText("ArmorPenetration", F2(armorPenetration) + "%" + ((armorPenetrationChar > 0f) ? $"<color=#00ff00ff>(+{F2(armorPenetrationChar)}%)</color>" : string.Empty));
	}

	/// <summary>
	/// Rounds to two decimals for display.
	/// </summary>
	private string F2(float v)
	{
		return $"{Math.Round(v, 2)}";
	}

	/// <summary>
	/// Lists the damage types first: Normal is named only when the value is exactly Normal, and
	/// bits 13 down to 1 are named one by one. Then come the anti lines, and then mode-specific
	/// lines chosen by the weapon's attackMode, falling back to damageMode DPC.
	/// </summary>
	public void ToInfoText(Weapon weapon, PartInfoText pi, bool showFireDistance = true)
	{
		string damageTypeText = CibaLocalization.Get("DamageType", "Name");
		if (damageType == DamageType.Normal)
		{
			damageTypeText = damageTypeText + " " + CibaLocalization.Get("DamageType", damageType.ToString());
		}
		for (int bit = 13; bit >= 1; bit--)
		{
			DamageType damageType = (DamageType)(1 << bit);
			if ((this.damageType & damageType) != 0)
			{
				damageTypeText = damageTypeText + " " + CibaLocalization.Get("DamageType", damageType.ToString());
			}
		}
		pi.Add(damageTypeText);
		for (int i = 0; i < antiList.Length; i++)
		{
			pi.Add(antiList.ToInfoText(i));
		}
		if (weapon.attackMode == AttackMode.Normal)
		{
			pi.Add(Const.AttributeText("Attack", attack + ((attackChar > 0) ? $"<color=#00ff00ff>(+{attackChar})</color>" : string.Empty)));
			pi.Add(Const.AttributeText("FireRate", F2(fireRate) + ((fireRateChar > 0f) ? $"<color=#00ff00ff>(+{F2(fireRateChar)})</color>" : string.Empty)));
		}
		else if (weapon.attackMode == AttackMode.Cooldown)
		{
			pi.Add(Const.AttributeText("Attack", attack + ((attackChar > 0) ? $"<color=#00ff00ff>(+{attackChar})</color>" : string.Empty)));
			// cooldownChar is usually negative, so it is shown in parentheses without a plus sign.
			pi.Add(Const.AttributeText("Cooldown", F2(cooldown) + ((Mathf.Abs(cooldownChar) > 0.01f) ? $"<color=#00ff00ff>({F2(cooldownChar)})</color>" : string.Empty)));
		}
		else if (damageMode == DamageMode.DPC)
		{
			pi.Add(Const.AttributeText("AttackDPC", ((int)((float)attack / dsc)).ToString() + ((attackChar > 0) ? $"<color=#00ff00ff>(+{(int)((float)attackChar / dsc)})</color>" : string.Empty)));
			pi.Add(Const.AttributeText("Duration", F2(duration) + ((durationChar > 0f) ? $"<color=#00ff00ff>(+{F2(durationChar)})</color>" : string.Empty)));
			pi.Add(Const.AttributeText("Cooldown", F2(cooldown) + ((Mathf.Abs(cooldownChar) > 0.01f) ? $"<color=#00ff00ff>({F2(cooldownChar)})</color>" : string.Empty)));
		}
		if (weapon.attackCount > 1)
		{
			// The attack count shown comes from the weapon, not from this object's attackCount.
			pi.Add(Const.AttributeText("AttackCount", weapon.attackCount.ToString() + ((weapon.attackCountChar > 0) ? $"<color=#00ff00ff>(+{weapon.attackCountChar})</color>" : string.Empty)));
		}
		// Crit lines appear only when critProb is above 0.001.
		if (critProb > 0.001f)
		{
			pi.Add(Const.AttributeText("CritProb", F2(critProb) + "%" + ((critProbChar > 0f) ? $"<color=#00ff00ff>(+{F2(critProbChar)}%)</color>" : string.Empty)));
			pi.Add(Const.AttributeText("CritAttackAddPercent", F2(100f + critAttackAddPercent) + "%" + ((critAttackAddPercentChar > 0f) ? $"<color=#00ff00ff>(+{F2(critAttackAddPercentChar)}%)</color>" : string.Empty)));
		}
		if (defencePenetration > 0f)
		{
			pi.Add(Const.AttributeText("DefencePenetration", F2(defencePenetration) + "%" + ((defencePenetrationChar > 0f) ? $"<color=#00ff00ff>(+{F2(defencePenetrationChar)}%)</color>" : string.Empty)));
		}
		if (armorPenetration > 0f)
		{
			pi.Add(Const.AttributeText("ArmorPenetration", F2(armorPenetration) + "%" + ((armorPenetrationChar > 0f) ? $"<color=#00ff00ff>(+{F2(armorPenetrationChar)}%)</color>" : string.Empty)));
		}
		if (showFireDistance)
		{
			pi.Add(Const.AttributeText("FireDistance", fireDistance.ToString()));
		}
	}
}
