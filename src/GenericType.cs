using UnityEngine;

/// <summary>
/// Kinds of generic source, with None at -1 so Unit starts at 0.
/// </summary>
public enum GenericType {
	None = -1,
	Unit,
	BaseSkill,
	Turret,
	Base,
	CustomUnit,
}
