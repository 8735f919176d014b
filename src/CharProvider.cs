/// <summary>
/// Defines CharScope, the CharType codes and the ICharProvider interface. CharType values sit in
/// numeric bands: general stats below 1000, weapon stats between WeaponGainStart and WeaponGainEnd,
/// shield stats from 2001, armor stats between ArmorGainStart and ArmorGainEnd, and skill entries
/// from 10000. Each member has an explicit number, so adding or reordering members leaves existing
/// values unchanged.
/// </summary>
public enum CharScope {
	Self,
	Global,
	DirectedChild,
}

public enum CharType {
	/// <summary>
	/// Error is -1 and None is 0, so neither collides with the positive codes that follow.
	/// </summary>
	Error = -1,
	None = 0,
	HpAdd = 1,
	HpAddPercent = 2,
	DefenceAdd = 3,
	DefenceAddPercent = 4,
	MoveSpeedAdd = 5,
	MoveSpeedAddPercent = 6,
	PowerSupplyAdd = 7,
	ResistanceKinetic = 8,
	ResistanceEnergy = 9,
	ResistanceExplosive = 10,
	ResistanceParticle = 11,
	ResistanceQuantum = 12,
	Dodge = 13,

	/// <summary>
	/// Every weapon code lies strictly between this marker and WeaponGainEnd. The groups are 1001
	/// to 1010, 1701 to 1709, 1801 to 1802 and 1901 to 1904.
	/// </summary>
	WeaponGainStart = 1000,
	WeaponAttackAdd = 1001,
	WeaponAttackAddPerent = 1002,
	WeaponArmorPenetrate = 1003,
	WeaponArmorIgnore = 1004,
	WeaponArmorDestroy = 1005,
	WeaponDefencePenetrate = 1006,
	WeaponCritProbAdd = 1007,
	WeaponCritAttackAddPercent = 1008,
	WeaponBackHitCrit = 1009,
	WeaponBackHitCritAttackAddPercent = 1010,

	WeaponAntiMini = 1701,
	WeaponAntiLight = 1702,
	WeaponAntiMiddle = 1703,
	WeaponAntiHeavy = 1704,
	WeaponAntiSuper = 1705,
	WeaponAntiBuilding = 1706,
	WeaponAntiShield = 1707,
	WeaponAntiArmor = 1708,
	WeaponAntiAllHull = 1709,

	WeaponRateAddPerent = 1801,
	WeaponAttackCountAdd = 1802,

	WeaponCooldownReduce = 1901,
	WeaponCooldownReducePercent = 1902,
	WeaponDurationAdd = 1903,
	WeaponDurationAddPercent = 1904,
	WeaponGainEnd = 2000,

	/// <summary>
	/// Shield codes have no start or end marker of their own; they fall between WeaponGainEnd and
	/// ArmorGainStart.
	/// </summary>
	ShieldHpAdd = 2001,
	ShieldHpAddPercent = 2002,
	ShieldDefenceAdd = 2003,
	ShieldDefenceAddPercent = 2004,
	ShieldRpsAdd = 2005,
	ShieldResistanceKinetic = 2006,
	ShieldResistanceEnergy = 2007,
	ShieldResistanceExplosive = 2008,
	ShieldResistanceParticle = 2009,
	ShieldResistanceQuantum = 2010,

	/// <summary>
	/// Armor codes in use run from 3001 to 3010, inside this marker and ArmorGainEnd.
	/// </summary>
	ArmorGainStart = 3000,
	ArmorAdd = 3001,
	ArmorAddPercent = 3002,
	ArmorHpAdd = 3003,
	ArmorHpAddPercent = 3004,
	ArmorRpsAdd = 3005,
	ArmorResistanceKinetic = 3006,
	ArmorResistanceEnergy = 3007,
	ArmorResistanceExplosive = 3008,
	ArmorResistanceParticle = 3009,
	ArmorResistanceQuantum = 3010,
	ArmorGainEnd = 4000,

	/// <summary>
	/// _SkillGeneral at 10000 sits below all skill codes. Untouchable at 10100 lies between the
	/// 10001 to 10002 pair and the Specified codes at 10101 to 10104.
	/// </summary>
	_SkillGeneral = 10000,
	SkillLevelAdd = 10001,
	SkillCooldownReducePercent = 10002,
	Untouchable = 10100,
	SkillSpecifiedLevelAdd = 10101,
	SkillSpecifiedCooldownReducePercent = 10102,
	SkillSpecifiedAttributeAdd = 10103,
	SkillSpecifiedAttributeAddPercent = 10104,

	/// <summary>
	/// CommonLevelAdd at 11001 lies outside every marked band.
	/// </summary>
	CommonLevelAdd = 11001,
}

/// <summary>
/// Anything that implements this exposes a level, a star count and a name string.
/// </summary>
public interface ICharProvider {
	int GetLevel();
	int GetStar();
	string GetCharProviderName();
}
