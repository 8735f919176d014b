/*
 * Picks the main title: the localized skill name for BaseSkill, the unit name for Turret, and for
 * other sources an agent name when one exists.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VSGenericInfo_NameText : MonoBehaviour
{
    Text textName;

    void Awake()
    {
        textName = GetComponent<Text>();
    }

    public void MC_Show(VSGenericSource source)
    {
        if (source.type == GenericType.BaseSkill)
        {
            textName.text = CibaLocalization.GetCore("Skill", source.skillName);
        }
        else if (source.type == GenericType.Turret)
        {
            textName.text = CibaLocalization.GetCore("Unit", source.unit.unitName);
        }
        else
        {
            // When GetEmptyIfNull returns an empty string, the plain localized unit name is used
            // instead.
            var agentName = CibaLocalization.GetEmptyIfNull(2, "UnitAgent", source.unit.unitName);
            if (agentName == string.Empty)
                textName.text = CibaLocalization.GetCore("Unit", source.unit.unitName);
            else
                textName.text = agentName;
        }
    }
}
