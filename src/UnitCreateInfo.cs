/// <summary>
/// Build timer of one unit slot for the older battle UI (BattleVSUnitButton shows curTimer /
/// duration as its mask fill).
/// </summary>
public class UnitCreateInfo
{
    public float curTimer;
    public float duration = 1f;
}
