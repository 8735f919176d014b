/*
 * Shows the unit's current power use against its supply, as in "40/100", with no colour threshold.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssembleUnitInfo_Power : MonoBehaviour
{
    Text text;

    void Awake()
    {
        text = GetComponent<Text>();
    }

    public void MC_Show(AssembleUnit unit)
    {
        text.text = unit.curPowerUsed + "/" + unit.powerSupply;
    }
}
