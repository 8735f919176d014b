/// <summary>
/// One item of the player's fleet as the VS2 fleet screen and the driver UI pass it around: its
/// type, its loadout name, the research/driver key, the custom unit id, or an empty slot. The base
/// level and star are read live from the fleet, so a shown source follows level-ups. Compared by
/// reference.
/// </summary>
public class VS2GenericSource
{
    public GenericType type;
    /// <summary>
    /// Loadout name: the unit, turret or skill name, or the base unit name.
    /// </summary>
    public string name = string.Empty;
    /// <summary>
    /// Research and driver key.
    /// </summary>
    public string genericName = string.Empty;
    /// <summary>
    /// Custom unit id; 0 for other types.
    /// </summary>
    public int id;
    public bool isEmpty;

    public int levelBase
    {
        get
        {
            VSPlayerUnitInfo info = _Info();
            if (info != null) return info.level;
            if (type == GenericType.Base) return VSWorldData.fleet.baseInfo.level;
            return 1;
        }
    }

    public int starBase
    {
        get
        {
            VSPlayerUnitInfo info = _Info();
            if (info != null) return info.star;
            if (type == GenericType.Base) return VSWorldData.fleet.baseInfo.star;
            return 0;
        }
    }

    VSPlayerUnitInfo _Info()
    {
        if (isEmpty) return null;
        switch (type)
        {
            case GenericType.Unit:
                return VSWorldData.fleet.GetUnitInfo(name);
            case GenericType.BaseSkill:
                return VSWorldData.fleet.GetSkillInfo(name);
            case GenericType.Turret:
                return VSWorldData.fleet.GetTurretInfo(name);
            default:
                return null;
        }
    }
}
