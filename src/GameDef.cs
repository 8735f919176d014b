/*
 * Shared enums for game screens, shop and quest kinds, art style, background layers, render
 * effects and transparency ramps. Two structs hold dialog lines and tutorial pages.
 */
using UnityEngine;

public enum GameState {
	BattleVS,
	Shop,
	Lab,
	Sector,
	BattleWin,
	LevelMenu,
	UnitEditor,
	WorldMap,
	Fleet,
	MainMenu,
	Endless,
}

public enum ShopType {
	Bill,
	Chest,
	Gift,
	Other,
	Item,
}

public enum QuestType {
	DestroyBase,
	TurretLive,
	TurretNoDamaged,
	WinInTime,
	MerchantDead,
	TowerLive,
	EnemyBossKill,
	EnemyTowerKill,
	EnemyTurretKill,
	MerchantPass,
	MerchantAttack,
	FiveMinutesLive,
}

public enum Style {
	Human,
	Alien,
}

public enum BackgroundLayer {
	BL0,
	BL1,
	BL2,
	BL3,
}

public enum RTEffectType {
	Outterline,
	Glow,
}

public enum TransparentRamp {
	None,
	BecomeOpaque,
	BecomeTransparent,
	BecomeTransparentHalf,
}

/// <summary>
/// Every field, including color and type, is a string, so a default struct holds null in each.
/// </summary>
public struct DialogItem {
	public string portrait;
	public string name;
	public string msg;
	public string color;
	public string type;
}

public struct TutorialItem {
	public string pictureName;
	public string text;
	public string title;
	public string align;
}
