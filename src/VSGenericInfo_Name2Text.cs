/*
 * Shows the localized unit name as a secondary line. It stays empty for BaseSkill and Turret
 * sources, whose names the NameText field shows instead.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VSGenericInfo_Name2Text : MonoBehaviour
{
    Text textName;

    void Awake()
    {
        textName = GetComponent<Text>();
    }

    public void MC_Show(VSGenericSource source)
    {
        if (source.type == GenericType.BaseSkill || source.type == GenericType.Turret)
        {
            textName.text = string.Empty;
        }
        else
        {
            textName.text = CibaLocalization.GetCore("Unit", source.unit.unitName);
        }
    }
}
