/*
 * Shows the base's generic info panel, with one level-up button, whenever the fleet UI switches to
 * the Base item type. After a level-up it refreshes the base slot.
 */
using UnityEngine;

public class VS2FleetBaseInfoPanel : MonoBehaviour
{
    public VS2FleetInUseSlot slotBase;

    public VS2GenericOperButtonInfo[] buttonInfo;

    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy.
        VS2FleetUIEvent.onItemTypeChange += OnItemTypeChange;
        buttonInfo = new VS2GenericOperButtonInfo[1] {
            new VS2GenericOperButtonInfoLevelUp(OperButton_OnClickLevelUp_Post)
        };
    }

    void OnDestroy()
    {
        VS2FleetUIEvent.onItemTypeChange -= OnItemTypeChange;
    }

    public void OnItemTypeChange(GenericType type)
    {
        if (type == GenericType.Base)
        {
            GetComponent<VS2GenericInfoMainPanel>().Show(VS2GenericSourceList.GetBase(), buttonInfo);
        }
    }

    /// <summary>
    /// Runs after the level-up button's click, so the slot redraws the upgraded base.
    /// </summary>
    void OperButton_OnClickLevelUp_Post(VS2GenericOperButton button)
    {
        slotBase.Refresh();
    }
}
