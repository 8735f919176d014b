/*
 * Stores the player's current selections: one skill name, one turret name, unit names by slot and
 * custom unit ids by slot, all saved with CibaXmlSerialize. Load seeds the save from an initial
 * asset on first run. Check then pads the slot lists and repairs selections against
 * VSWorldData.fleet, so the fleet must be loaded first.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;

[XmlRoot("VSPlayerFleetInUse")]
public class VSPlayerFleetInUseData
{
    public const string filename = "VSPlayerFleetInUse";
    [XmlElement("SkillInUse")]
    public string skillInUse = string.Empty;
    [XmlElement("TurretInUse")]
    public string turretInUse = string.Empty;
    [XmlElement("UnitInUse")]
    public List<string> unitInUse = new List<string>();
    [XmlElement("CustomUnit")]
    public List<int> customUnitInUse = new List<int>();
    public VSPlayerFleetInUseData()
    {

    }
    public void Save()
    {
        CibaXmlSerialize.SaveToSavePath(this, filename);
    }
    /// <summary>
    /// When no save exists, the bundled initial data is loaded and written to the save path at
    /// once, so later loads read the player's copy.
    /// </summary>
    public static VSPlayerFleetInUseData Load()
    {
        if (!CibaXmlFile.ExistsInSavePath(filename))
        {
            VSPlayerFleetInUseData data = CibaXmlSerialize.LoadFromAsset<VSPlayerFleetInUseData>("Data/Init/VSPlayerFleetInUse", true);
            data.Save();
            return data;
        }
        return CibaXmlSerialize.LoadFromSavePath<VSPlayerFleetInUseData>(filename, true);
    }
    public void SetSkillInUse(string name)
    {
        skillInUse = name;
    }
    public void SetTurretInUse(string name)
    {
        turretInUse = name;
    }
    public void SetUnitInUse(string name, int slot)
    {
        unitInUse[slot] = name;
    }
    public void SetCustomUnitInUse(int id, int slot)
    {
        customUnitInUse[slot] = id;
    }
    /// <summary>
    /// Find returns the matching string or null, so passing an empty string reports true whenever
    /// any slot is empty.
    /// </summary>
    public bool IsUnitInUse(string name)
    {
        return unitInUse.Find(x => { return x == name; }) != null;
    }
    public bool IsSkillInUse(string name)
    {
        return skillInUse == name;
    }
    public bool IsTurretInUse(string name)
    {
        return turretInUse == name;
    }
    public bool IsCustomUnitInUse(int id)
    {
        return customUnitInUse.FindIndex(x => { return x == id; }) >= 0;
    }
    public void Check()
    {
        bool needSave = false;
        // Guarantees four unit slots and three custom slots, filled with an empty name or id 0, so
        // the slot indexers stay in range.
        while (unitInUse.Count < 4)
        {
            needSave = true;
            unitInUse.Add(string.Empty);
        }
        while (customUnitInUse.Count < 3)
        {
            needSave = true;
            customUnitInUse.Add(0);
        }
        // An empty or unowned turret selection falls back to the first owned turret, and the skill
        // below does the same. turretInfos and skillInfos must each hold at least one entry, or
        // the [0] index throws.
        if (turretInUse == string.Empty || !VSWorldData.fleet.HasTurret(turretInUse))
        {
            turretInUse = VSWorldData.fleet.turretInfos[0].name;
            needSave = true;
        }
        if (skillInUse == string.Empty || !VSWorldData.fleet.HasSkill(skillInUse))
        {
            skillInUse = VSWorldData.fleet.skillInfos[0].name;
            needSave = true;
        }
        for (int i = 0; i < unitInUse.Count; i++)
        {
            string name = unitInUse[i];
            if (!VSWorldData.fleet.HasUnit(name))
            {
                unitInUse[i] = string.Empty;
                needSave = true;
            }
        }
        if (needSave)
        {
            Save();
        }
    }
}
