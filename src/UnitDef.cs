/*
 * Unit-related enums, per-unit control delegates, and the interfaces for damage sources and
 * bullets.
 */
using UnityEngine;

public enum AttackMode {
	Normal,
	DPC,
	Cooldown,
	TargetClosest,
}

public enum DamageMode {
	Normal,
	DPC,
}

/// <summary>
/// Every value except Normal is a distinct power of two from 2 to 8192, so several can be combined
/// with bitwise OR.
/// </summary>
public enum DamageType {
	Normal = 0,
	AntiMini = 2,
	AntiLight = 4,
	AntiMiddle = 8,
	AntiHeavy = 16,
	AntiSuper = 32,
	AntiBuilding = 64,
	AntiShield = 128,
	AntiArmor = 256,
	Kinetic = 512,
	Energy = 1024,
	Explosive = 2048,
	Particle = 4096,
	Quantum = 8192,
}

public enum DefenceType {
	Mini,
	Light,
	Middle,
	Heavy,
	Super,
	Building,
	Shield,
	Armor,
}

public enum FireControl {
	Hold,
	Once,
	OnceRightNow,
	Release,
}

public enum MoveControl {
	Forward,
	Brake,
	Backward,
	None,
}

public enum MoveType {
	Heavy,
	Middle,
	Light,
	Mini,
	Fixed,
	Special,
	Super,
	NoBlock,
}

/// <summary>
/// Normal is an alias of Simple, so both equal 0.
/// </summary>
public enum UnitClass {
	Simple,
	Custom,
	Normal = Simple,
}

public enum UnitSize {
	Mini,
	Small,
	Middle,
	Large,
	VeryLarge,
	Huge,
}

public enum UnitState {
	Borning,
	Valid,
	Dying,
	Free,
}

/// <summary>
/// _None is 0 and the others are single bits; GROUND_FORT is Building | Base, which is 24.
/// </summary>
public enum UnitType {
	_None = 0,
	Ship = 2,
	SuperShip = 4,
	Building = 8,
	Base = 16,
	GROUND_FORT = Building | Base,
}

public delegate void UnitAimTargetDelegate(Unit target);
public delegate void UnitAimToDelegate(Vector3 dir);
public delegate void UnitDieDelegate();
public delegate void UnitFaceToDelegate(Vector3 dir);
public delegate void UnitFireDelegate(FireControl mode);
public delegate void UnitMoveDelegate(MoveControl mode);
public delegate void UnitMoveToDelegate(Vector3 destPos);

internal delegate void CreateUnitDelegate(VSPlayerUnitInfo info, int way);

/// <summary>
/// Receives the attack pick, then the real damage dealt to a target in general, to its shield and
/// to its armor.
/// </summary>
public interface IDamageSource {
	void OnAttackOn(TargetPick pick);
	void OnDamageOn(Unit target, int realDamage);
	void OnShieldDamageOn(Unit target, int realDamage);
	void OnArmorDamageOn(Unit target, int realDamage);
}

/// <summary>
/// New sets the model, bullet info and faction; Init sets position, direction, source unit, player
/// id and attack info.
/// </summary>
public interface IBullet {
	void Init(Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info);
	void New(Model model, InfoBullet infoBullet, int faction);
}
