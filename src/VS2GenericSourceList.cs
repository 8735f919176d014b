/// <summary>
/// Makes the sources of the player's loadout slots; an empty slot gives a source with isEmpty set.
/// </summary>
public static class VS2GenericSourceList
{
    static VS2GenericSource _New(GenericType type, string name)
    {
        VS2GenericSource s = new VS2GenericSource();
        s.type = type;
        s.name = name ?? string.Empty;
        s.genericName = s.name;
        s.isEmpty = s.name == string.Empty;
        return s;
    }

    public static VS2GenericSource GetBase()
    {
        return _New(GenericType.Base, VSWorldData.fleet.baseInfo.unitName);
    }

    public static VS2GenericSource GetSkillInUse()
    {
        return _New(GenericType.BaseSkill, VSWorldData.fleetInUse.skillInUse);
    }

    public static VS2GenericSource GetTurretInUse()
    {
        return _New(GenericType.Turret, VSWorldData.fleetInUse.turretInUse);
    }

    public static VS2GenericSource GetUnitInUse(int slot)
    {
        return _New(GenericType.Unit, VSWorldData.fleetInUse.unitInUse[slot]);
    }

    /// <summary>
    /// Id 0 marks an empty custom unit slot.
    /// </summary>
    public static VS2GenericSource GetCustomInUse(int slot)
    {
        int id = VSWorldData.fleetInUse.customUnitInUse[slot];
        VS2GenericSource s = _New(GenericType.CustomUnit, id == 0 ? string.Empty : VSWorldData.customUnit.GetUnitName(id));
        s.id = id;
        s.isEmpty = id == 0;
        return s;
    }
}
