/// <summary>
/// Tech tree entries. The names are stored in the tech save (VSTechOwn.type) and in the tech
/// define, so existing names must not change.
/// </summary>
public enum VSTechType {
	None,

	LightAttackAdd,
	LightDefenceAdd,
	LightDodge,
	LightSpeedUp,

	MiddleAttackAdd,
	MiddleDefenceAdd,
	MiddleDefencePenetrate,
	MiddleCrit,

	HeavyAttackAdd,
	HeavyDefenceAdd,
	HeavyHP,
	HeavyShield,

	CommonBasePowerUp,
	CommonBuildPointInit,
	CommonBuildPointRecoverAdd,
	CommonSkillPointRecoverAdd,
	CommonTurretGetSkillPoint,
	CommonReinforce,
	CommonAntiDamageAdd,
}
