/*
 * Shows a base skill's skill-point cost, read from the base element of its XML definition: the
 * number goes in this Text and a localized caption in the first child's Text. Any other source
 * type clears both.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

[RequireComponent(typeof(Text))]
public class VSGenericInfo_SkillPointText : MonoBehaviour
{
	private Text textValue;
	private Text textName;

	void Awake()
	{
		textValue = GetComponent<Text>();
		// Needs a first child that carries a Text component.
		textName = transform.GetChild(0).GetComponent<Text>();
	}

	public void MC_Show( VSGenericSource source )
	{
		if( source.type != GenericType.BaseSkill )
		{
			textName.text = string.Empty;
			textValue.text = string.Empty;
			return;
		}

		string tempName;
		XmlElement rootEle;	XmlElement baseEle;	XmlElement moreEle;	XmlElement extraEle;
		SkillDefine.GetSkillInfo( source.skillName, out rootEle, out baseEle, out moreEle, out extraEle, out tempName );

		int skillPoint = VSUtils.ReadAttrInt( baseEle , "skillPoint" );
		textValue.text = skillPoint.ToString();
		textName.text = CibaLocalization.GetUI( "SkillPointCast" );
	}
}
