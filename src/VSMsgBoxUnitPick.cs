/*
 * Fills the unit-pick dialog. OnShow clears every type panel, then adds one pick button per unit
 * in the player's fleet info, placing it in the panel picked by the unit's defence-type number,
 * and finally refreshes every child button's lock, in-use and level display.
 */
using UnityEngine;
using UnityEngine.UI;


public class VSMsgBoxUnitPick : MonoBehaviour
{
    public GameObject unitPickButtonType;
    public Transform[] unitPanels;

    public void OnShow()
    {
        for (int i = 0; i < unitPanels.Length; ++i)
        {
            for (int j = 0; j < unitPanels[i].childCount; ++j)
            {
                // Destroying is deferred to the end of the frame, so child indices stay valid
                // while this loop runs.
                DestroyObject(unitPanels[i].GetChild(j).gameObject);
            }
        }

        foreach (var unitInfo in VSWorldData.fleet.unitInfos)
        {
            var defenceType = SimpleUnitDefine.GetDefenceType(SimpleUnitDefine.GetUnitDoc(unitInfo.name));
            // The type number indexes unitPanels, so it must be within the array's range.
            var unitType = UnitTypeNumber.Get(defenceType);
            var go = Instantiate(unitPickButtonType);
            go.transform.SetParent(unitPanels[unitType]);
            // SetParent keeps world scale by default, so the local scale is reset to show the
            // button at the panel's scale.
            go.transform.localScale = Vector3.one;
            go.name = unitInfo.name;
            var button = go.GetComponent<VSUnitPickButton>();
            // Init runs before UpdateState, so each button knows its unit name before its state is
            // refreshed.
            button.Init(unitInfo.name);
        }

        for (int i = 0; i < unitPanels.Length; ++i)
        {
            for (int j = 0; j < unitPanels[i].childCount; ++j)
            {
                var button = unitPanels[i].GetChild(j).GetComponent<VSUnitPickButton>();
                button.UpdateState();
            }
        }
    }
}
