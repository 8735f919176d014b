/*
 * Shows a BaseSkill source's cast type as a localized "label: value" line and clears the text for
 * any other source.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VSGenericInfo_SkillCastDescText : MonoBehaviour
{
    Text textName;

    void Awake()
    {
        textName = GetComponent<Text>();
    }

    public void MC_Show(VSGenericSource source)
    {
        if (source.type != GenericType.BaseSkill)
        {
            textName.text = string.Empty;
        }
        else
        {
            string skillName;
            XmlElement genSkill = null;
            XmlElement attackSkill = null;
            XmlElement defenseSkill = null;
            XmlElement specialSkill = null;

            // Of the elements returned, only the general skill element is read. The attack,
            // defense and special elements and the name are ignored.
            SkillDefine.GetSkillInfo(source.skillName, out genSkill, out attackSkill, out defenseSkill, out specialSkill, out skillName);
            
            // Click is passed to ReadAttrEnum as the default for the castType attribute.
            var type = VSUtils.ReadAttrEnum<BaseSkill.CastType>(genSkill, "castType", BaseSkill.CastType.Click);

            textName.text = CibaLocalization.GetUI("SkillCastType") + ": " + CibaLocalization.GetCore("SkillCastType", type.ToString());
        }
    }
}
