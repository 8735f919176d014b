/*
 * Shows the unit's level when MC_Show is called. showLabel adds the localized "Level" word before
 * the number, as in "Level 5".
 */
using UnityEngine;
using UnityEngine.UI;

public class AssembleUnitInfo_Level : MonoBehaviour
{
    Text text;

    public bool showLabel;

    void Awake()
    {
        text = GetComponent<Text>();
    }
    
    public void MC_Show(AssembleUnit unit)
    {
        if (showLabel)
        {
            text.text = CibaLocalization.Get("Level") + " " + unit.level;
        }else
        {
            text.text = unit.level.ToString();
        }
    }
}
