/*
 * Holds the player's owned units, skills and turrets as VSPlayerUnitInfo lists keyed by name, plus
 * base info, saved through DataUtils. The selected skill, turret and unit slots are not stored
 * here. The properties and slot methods read and write VSWorldData.fleetInUse, so that object must
 * be loaded before they are used. Check does four things in order: it removes entries whose
 * research no longer exists, clears selections that pointed at them, saves if anything changed,
 * and re-sorts each list by the VSConst order tables. The Unlock methods restore that same order
 * after each addition.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;

[XmlRoot("VSPlayerFleet")]
public class VSPlayerFleetData
{
    public const string filename = "VSPlayerFleet";

    [XmlElement("UnitInfo")]
    public List<VSPlayerUnitInfo> unitInfos = new List<VSPlayerUnitInfo>();
    [XmlElement("SkillInfo")]
    public List<VSPlayerUnitInfo> skillInfos = new List<VSPlayerUnitInfo>();
    [XmlElement("TurretInfo")]
    public List<VSPlayerUnitInfo> turretInfos = new List<VSPlayerUnitInfo>();
    [XmlElement("BaseInfo")]
    public VSPlayerBaseInfo baseInfo = new VSPlayerBaseInfo();

    public VSPlayerFleetData()
    {

    }
    /// <summary>
    /// Marked XmlIgnore, so the fleet file never stores it; the value lives in
    /// VSWorldData.fleetInUse and is persisted when that object saves.
    /// </summary>
    [XmlIgnore]
    public string skillInUse
    {
        get { return VSWorldData.fleetInUse.skillInUse; }
        set { VSWorldData.fleetInUse.skillInUse = value; }
    }
    [XmlIgnore]
    public string turretInUse
    {
        get { return VSWorldData.fleetInUse.turretInUse; }
        set { VSWorldData.fleetInUse.turretInUse = value; }
    }
    public void Save()
    {
        DataUtils.SaveDataToSave(this, filename);
    }

    public void Check()
    {
        bool needSave = false;
        // The loop walks backwards so RemoveAt never shifts an entry that is still to be visited;
        // a forward loop would skip the element after each removal.
        for (int i = unitInfos.Count - 1; i >= 0; i--)
        {
            if (!VSWorldData.reserach.CheckResearchExists(unitInfos[i].name))
            {
                unitInfos.RemoveAt(i);
                needSave = true;
            }
        }
        for (int i = skillInfos.Count - 1; i >= 0; i--)
        {
            if (!VSWorldData.reserach.CheckResearchExists(skillInfos[i].name))
            {
                needSave = true;
                skillInfos.RemoveAt(i);
            }
        }
        for (int i = turretInfos.Count - 1; i >= 0; i--)
        {
            if (!VSWorldData.reserach.CheckResearchExists(turretInfos[i].name))
            {
                turretInfos.RemoveAt(i);
                needSave = true;
            }
        }
        // This runs after the pruning loops, so a selection whose entry was just removed is
        // cleared. An empty string means nothing is selected and is left as it is.
        if (turretInUse != string.Empty && turretInfos.FindIndex(i => i.name == turretInUse) < 0)
        {
            turretInUse = string.Empty;
            needSave = true;
        }
        if (skillInUse != string.Empty && skillInfos.FindIndex(i => i.name == skillInUse) < 0)
        {
            skillInUse = string.Empty;
            needSave = true;
        }
        // The save happens before the sorts below, so the file written here keeps the list order
        // as loaded, minus the removed entries.
        if (needSave)
        {
            Save();
        }

        // Orders entries by each name's rank in VSConst.unitSort, lowest first; identical names
        // compare equal.
        unitInfos.Sort(delegate(VSPlayerUnitInfo a, VSPlayerUnitInfo b)
        {
            if (a.name == b.name) return 0;
            return VSConst.unitSort[a.name] < VSConst.unitSort[b.name] ? -1 : 1;
        });
        skillInfos.Sort(delegate(VSPlayerUnitInfo a, VSPlayerUnitInfo b)
        {
            if (a.name == b.name) return 0;
            return VSConst.skillSort[a.name] < VSConst.skillSort[b.name] ? -1 : 1;
        });
        turretInfos.Sort(delegate(VSPlayerUnitInfo a, VSPlayerUnitInfo b)
        {
            if (a.name == b.name) return 0;
            return VSConst.turretSort[a.name] < VSConst.turretSort[b.name] ? -1 : 1;
        });
    }

    /// <summary>
    /// Returns the first entry with this exact name, or null when none matches. GetSkillInfo and
    /// GetTurretInfo do the same on their lists.
    /// </summary>
    public VSPlayerUnitInfo GetUnitInfo(string name)
    {
        return unitInfos.Find(x => { return x.name == name; });
    }
    public VSPlayerUnitInfo GetSkillInfo(string name)
    {
        return skillInfos.Find(x => { return x.name == name; });
    }
    public VSPlayerUnitInfo GetTurretInfo(string name)
    {
        return turretInfos.Find(x => { return x.name == name; });
    }

    public bool HasUnit(string name)
    {
        return unitInfos.FindIndex(x => { return x.name == name; }) != -1;
    }
    public bool HasSkill(string name)
    {
        return skillInfos.FindIndex(x => { return x.name == name; }) != -1;
    }
    public bool HasTurret(string name)
    {
        return turretInfos.FindIndex(x => { return x.name == name; }) != -1;
    }

    /// <summary>
    /// Writes the name straight into the shared slot list. The slot must be below that list's
    /// count, which VSPlayerFleetInUseData.Check pads to four.
    /// </summary>
    public void SetInUse(int slot, string name)
    {
        VSWorldData.fleetInUse.unitInUse[slot] = name;
    }
    public bool IsInUse(string name)
    {
        return VSWorldData.fleetInUse.IsUnitInUse(name);
    }
    /// <summary>
    /// Returns null both for an empty slot and for a slot naming a unit that has no entry in
    /// unitInfos.
    /// </summary>
    public VSPlayerUnitInfo GetInUseUnitInfo(int slot)
    {
        if (VSWorldData.fleetInUse.unitInUse[slot] == string.Empty) return null;
        return unitInfos.Find(x =>
        {
            return x.name == VSWorldData.fleetInUse.unitInUse[slot];
        });
    }
    /// <summary>
    /// A new unit starts at level 1 with no stars. Nothing here checks for an existing entry of the
    /// same name. The list is re-sorted so it keeps the order that Check establishes.
    /// </summary>
    public void UnlockUnit(string unitName)
    {
        VSPlayerUnitInfo unit = new VSPlayerUnitInfo();
        unit.name = unitName;
        unit.level = 1;
        unit.star = 0;
        unitInfos.Add(unit);

        unitInfos.Sort(delegate(VSPlayerUnitInfo a, VSPlayerUnitInfo b)
        {
            if (a.name == b.name) return 0;
            return VSConst.unitSort[a.name] < VSConst.unitSort[b.name] ? -1 : 1;
        });
    }
    public void UnlockSkill(string name)
    {
        skillInfos.Add(new VSPlayerUnitInfo()
        {
            name = name,
            level = 1,
            star = 0
        });
        skillInfos.Sort(delegate(VSPlayerUnitInfo a, VSPlayerUnitInfo b)
        {
            if (a.name == b.name) return 0;
            return VSConst.skillSort[a.name] < VSConst.skillSort[b.name] ? -1 : 1;
        });
    }
    public void UnlockTurret(string name)
    {
        turretInfos.Add(new VSPlayerUnitInfo()
        {
            name = name,
            level = 1,
            star = 0
        });
        turretInfos.Sort(delegate(VSPlayerUnitInfo a, VSPlayerUnitInfo b)
        {
            if (a.name == b.name) return 0;
            return VSConst.turretSort[a.name] < VSConst.turretSort[b.name] ? -1 : 1;
        });
    }

}
