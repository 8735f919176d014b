/*
 * Shows the unit's nickname. The direct cast throws InvalidCastException if the unit is not a
 * CustomUnit.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssembleUnitInfo_NickName : MonoBehaviour
{
    Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    public void MC_Show(AssembleUnit unit)
    {
        CustomUnit customUnit = (CustomUnit)unit;

        text.text = customUnit.nickName;
    }
}
