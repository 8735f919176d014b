/// <summary>
/// State of a driver slot (attribute state of Slot in the VSDriverData save). Locked is the default.
/// </summary>
public enum VSUnitDriverSlotState
{
    Locked,
    Empty,
    Installed,
}
