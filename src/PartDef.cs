/// <summary>
/// Enums for part kinds, part slots, production progress, use state and module kind. PartUseState
/// sets NotShow to -1, so NoInstall through Current are 0 to 2.
/// </summary>
public enum PartType {
	MainFrame,
	Weapon,
	ShieldGen,
	Armor,
	Module,
	Base,
	Extend,
	SimpleUnit,
	Error,
}

public enum PartSub {
	_Error,
	MainFrame,
	WeaponHeavy,
	WeaponLight,
	ModuleSkill,
	ShieldGen,
	ArmorLeft,
	ArmorRight,
	ArmorBack,
	ModuleNormal,
	/// <summary>
	/// __Count follows the last real member, so its value equals the number of members before it,
	/// _Error included.
	/// </summary>
	__Count,
}

public enum PartProductState {
	NoStart,
	Progressing,
	Complete,
}

public enum PartUseState {
	NotShow = -1,
	NoInstall = 0,
	Installed = 1,
	Current = 2,
}

public enum ModuleType {
	Normal,
	Skill,
}
