using UnityEngine;

/// <summary>
/// Mount side for an extension.
/// </summary>
public enum ExtendType {
	Up,
	Side,
	Front,
	Back,
}

public enum ExtendSubType {
	Structure,
	Decorate,
	Command,
	Thruster,
}
