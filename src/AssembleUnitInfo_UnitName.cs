/*
 * Shows the unit's localized name, looked up from the "AssembleUnit" table by unitName. When
 * showLevel is true, which is the default, the level is added in brackets, as in "Name(Level 3)".
 */
using UnityEngine;
using UnityEngine.UI;

public class AssembleUnitInfo_UnitName : MonoBehaviour
{
    Text text;

    public bool showLevel = true;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    public void MC_Show(AssembleUnit unit)
    {
        if (showLevel)
        {
            text.text = CibaLocalization.GetCore("AssembleUnit", unit.unitName) +
                "(" + CibaLocalization.Get("Level") + " " + unit.level + ")";
        }
        else
        {
            text.text = CibaLocalization.GetCore("AssembleUnit", unit.unitName);
        }
    }
}
