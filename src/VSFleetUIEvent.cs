/// <summary>
/// Static delegates and selection flags shared by the fleet screens; scene controllers reset them,
/// panels subscribe, and buttons invoke them.
/// </summary>
public class VSFleetUIEvent
{
    public static TargetChangeEvent onUnitChange;
    public static TargetChangeEvent onSkillChange;
    public static TargetChangeEvent onTurretChange;
    public static TargetChangeEvent onBaseChange;
    public static SlotChangeEvent onSelectSlotChange;
    public static bool curIsPlayer0;
    public static VSFleetInfo.ItemType curItemType;
    public static TargetItemChangeEvent onItemChange;
}
