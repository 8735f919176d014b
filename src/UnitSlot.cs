/*
 * A slot change delegate, plus enums for slot placement, side, normal or reserved type, and layer.
 */
using UnityEngine;

public delegate void SlotChangeEvent(GameObject slotGO);

public enum SlotShowPosition {
	Left,			//左侧
	Right,			//右侧
	TopLeft,		//左上
	TopRight,		//右上
	Bottom,			//下侧
	Inside,			//内部

}

public enum SlotSide {
	Left,
	Right,
	Auto,
}

public enum SlotType {
	Normal,
	Reserved,
}

public enum SlotLayer {
	Weapon,
	Module,
	ModuleSkill,
	Defence,
	None,
}
