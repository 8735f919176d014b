/// <summary>
/// Filter choices for fleet units: Light, Middle, Heavy, SkillPoint, or None.
/// </summary>
public enum FleetUnitFilter {
	Light,
	Middle,
	Heavy,
	SkillPoint,
	None,
}
