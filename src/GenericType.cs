using UnityEngine;

/// <summary>
/// Kind of object a generic source creates.
/// </summary>
public enum GenericType {
	Unit,
	BaseSkill,
	Turret,
	Base,
	CustomUnit,
}
