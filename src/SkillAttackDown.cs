/*
 * Passive skill that only holds the attack-down percentage and effect time read from its base
 * attribute node, which BuffAttackDown takes when it is set up.
 */
using System.Xml;

/// <summary>
/// VS2-TAG 攻击下降
/// </summary>
public class SkillAttackDown : Skill
{
	public float downPercent;
	public float effectTime;

	protected override void OnStartCast() {
    }

	protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain) {
        mode = SkillMode.Passive;

		this.downPercent = VSUtils.ReadAttrFloat(skillBaseAttrNode, "downPercent");
		this.effectTime = VSUtils.ReadAttrFloat(skillBaseAttrNode, "effectTime");

	}
}
