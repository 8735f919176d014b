using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Every part the player owns, with the warehouse capacity. Each added part gets the next id. The
/// unsaved fields of a part (sub, type, installOn) are rebuilt by CalcMemoryData after loading,
/// installOn from the custom unit designs. Changes made without saving are written by the next
/// Refresh.
/// </summary>
[XmlRoot("PartWarehouse")]
public class PartWarehouseData
{
    public const string filename = "PartWarehouse";
    public const int defaultCapacity = 100;

    [XmlAttribute("capacity")]
    public int capacity = defaultCapacity;

    [XmlAttribute("nextId")]
    public int nextId = 1;

    [XmlElement("Part")]
    public List<PartData> parts = new List<PartData>();

    bool _dirty;

    public static PartWarehouseData Load()
    {
        if (DataUtils.ExistsFileInSave(filename))
        {
            return DataUtils.LoadDataFromSave<PartWarehouseData>(filename, true);
        }
        return new PartWarehouseData();
    }

    public void Save()
    {
        _dirty = false;
        DataUtils.SaveDataToSave(this, filename);
    }

    /// <summary>
    /// Keeps nextId above every part id in use.
    /// </summary>
    public void Check()
    {
        foreach (PartData p in parts)
        {
            if (p.id >= nextId)
            {
                nextId = p.id + 1;
            }
        }
    }

    public void CalcMemoryData()
    {
        Dictionary<int, PartData> byId = new Dictionary<int, PartData>();
        foreach (PartData p in parts)
        {
            p.sub = PartDefine.GetSub(p.name);
            p.type = PartDefine.GetType(p.name);
            p.installOn = 0;
            byId[p.id] = p;
        }
        CustomUnitData customUnit = VSWorldData.customUnit;
        if (customUnit == null) return;
        foreach (int unitId in customUnit.unitIdList)
        {
            XmlDocument doc = customUnit.GetUnitDoc(unitId);
            if (doc == null) continue;
            foreach (XmlElement xe in doc.SelectNodes("//Root|//Slot"))
            {
                int partId;
                PartData p;
                if (int.TryParse(xe.GetAttribute("id"), out partId) && byId.TryGetValue(partId, out p))
                {
                    p.installOn = unitId;
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame through VSWorldData.TimeRefresh; writes changes left unsaved.
    /// </summary>
    public void Refresh()
    {
        if (_dirty)
        {
            Save();
        }
    }

    public void AddPart(PartData p, bool saveNow)
    {
        p.id = nextId++;
        p.sub = PartDefine.GetSub(p.name);
        p.type = PartDefine.GetType(p.name);
        parts.Add(p);
        if (saveNow)
        {
            Save();
        }
        else
        {
            _dirty = true;
        }
    }

    public void RemovePart(PartData p, bool saveNow)
    {
        parts.Remove(p);
        if (saveNow)
        {
            Save();
        }
        else
        {
            _dirty = true;
        }
    }

    public void AddCapacity(int n)
    {
        capacity += n;
    }
}
