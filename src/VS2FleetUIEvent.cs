using System;

/// <summary>
/// Static event hub of the VS2 fleet screen: drags of loadout items and the selected item type.
/// </summary>
public static class VS2FleetUIEvent
{
    public static Action<VS2GenericSource> onBeginDrag;
    public static Action<VS2GenericSource> onEndDrag;
    public static Action<GenericType> onItemTypeChange;

    public static void ChangeItemType(GenericType t)
    {
        if (onItemTypeChange != null)
        {
            onItemTypeChange(t);
        }
    }
}
