using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// One part of a unit: the main frame, weapons, shield generator, armour and modules of an
/// assembled unit (a tree: child parts plug into the Slots under their parent), or the single part
/// of a simple unit. It holds the part's level, star, skills and characteristics; every stat
/// calculation reads them from here. partImp is the part's working component.
///
/// Unit XML (/Unit/Root): the Root element is the root part and each Slot element under a part is
/// the part plugged into one of its slots, named by the "slot" attribute (the Slot object's name;
/// without it, the slots are taken in order). A part is either "id" (a part of the player's
/// warehouse, for custom units) or "name" with optional "level" and "star" (prefab units).
/// </summary>
public class Part : MonoBehaviour, IPartLevel, ICharProvider
{
    [HideInInspector]
    public AssembleUnit unit;
    [HideInInspector]
    public Slot slotPlug;
    [HideInInspector]
    public PartType partType = PartType.Error;
    [HideInInspector]
    public PartSub partSub = PartSub._Error;
    [HideInInspector]
    public PartImp partImp;
    /// <summary>
    /// Level added by characteristics (CommonLevelAdd); already inside level.
    /// </summary>
    [HideInInspector]
    public int levelAdd;
    /// <summary>
    /// Warehouse id of the part data this part was built from; 0 when it came from a name.
    /// </summary>
    [HideInInspector]
    public int partId;

    [HideInInspector]
    public SkillInfoList skillInfoList = new SkillInfoList();

    [NonSerialized]
    private CharacteristicsList _charList;

    private int _levelBase = 1;
    private int _star;

    /// <summary>
    /// Characteristics in effect on this part: its own (provider this part), and those of other
    /// providers: the global ones of its player (tech, drivers) and the ones other parts of the unit
    /// spread to it. ClearOthers drops the latter before each recalculation.
    /// </summary>
    public CharacteristicsList charList
    {
        get
        {
            if (_charList == null)
            {
                _charList = new CharacteristicsList(this);
            }
            return _charList;
        }
    }

    public int level
    {
        get { return _levelBase + levelAdd; }
    }

    public int star
    {
        get { return _star; }
    }

    public Part part
    {
        get { return this; }
    }

    #region ICharProvider

    public int GetLevel()
    {
        return level;
    }

    public int GetStar()
    {
        return star;
    }

    public string GetCharProviderName()
    {
        if (partType == PartType.SimpleUnit)
        {
            Unit u = GetComponent<Unit>();
            return CibaLocalization.GetCore("Unit", u != null ? u.unitName : name);
        }
        return CibaLocalization.GetCore("Part", name);
    }

    #endregion

    #region Create and load

    /// <summary>
    /// Builds the part of partNode and, recursively, the parts plugged into its slots. A child part
    /// is put under its slot; the root part (no parentSlot) is placed by the caller.
    /// </summary>
    public static GameObject CreatePart(XmlElement partNode, Slot parentSlot, AssembleUnit unit)
    {
        string partName = VSUtils.ReadAttrStr(partNode, "name", string.Empty);
        int id = VSUtils.ReadAttrInt(partNode, "id", 0);
        PartData data = null;
        if (id != 0 && WorldData.partWarehouse != null)
        {
            data = WorldData.partWarehouse.parts.Find(p => p.id == id);
            if (data == null)
            {
                Debug.LogError("Part.CreatePart: no part " + id + " in the warehouse");
            }
            else
            {
                partName = data.name;
            }
        }

        GameObject prefab = Resources.Load<GameObject>("Part/" + partName);
        GameObject go = prefab != null ? UnityEngine.Object.Instantiate(prefab) : new GameObject();
        go.name = partName;

        Part part = go.GetComponent<Part>();
        if (part == null)
        {
            part = go.AddComponent<Part>();
        }
        part.unit = unit;
        if (data != null)
        {
            part._Load(partName, data.level, data.star, data);
        }
        else
        {
            int unitLevel = (unit != null && unit.level > 0) ? unit.level : 1;
            part._Load(partName, VSUtils.ReadAttrInt(partNode, "level", unitLevel), VSUtils.ReadAttrInt(partNode, "star", 0), null);
        }

        if (parentSlot != null)
        {
            go.transform.SetParent(parentSlot.transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            parentSlot.partPlugin = part;
            part.slotPlug = parentSlot;
        }

        List<Slot> slots = part._GetSlots();
        int index = 0;
        foreach (XmlNode child in partNode.ChildNodes)
        {
            XmlElement slotNode = child as XmlElement;
            if (slotNode == null || slotNode.Name != "Slot")
            {
                continue;
            }
            Slot slot = null;
            string slotName = VSUtils.ReadAttrStr(slotNode, "slot", string.Empty);
            if (slotName != string.Empty)
            {
                slot = slots.Find(s => s.name == slotName);
            }
            else if (index < slots.Count)
            {
                slot = slots[index];
            }
            index++;
            if (slot == null)
            {
                Debug.LogError("Part.CreatePart: " + partName + " has no slot " + slotName);
                continue;
            }
            CreatePart(slotNode, slot, unit);
        }
        return go;
    }

    /// <summary>
    /// Level, star, type, skills and own characteristics of an assembled unit's part, from its
    /// define and, for a warehouse part, its part data.
    /// </summary>
    void _Load(string partName, int levelIn, int starIn, PartData data)
    {
        _levelBase = Mathf.Max(1, levelIn);
        _star = starIn;
        levelAdd = 0;
        partId = data != null ? data.id : 0;
        PartDefine.GetPartTypeInfo(partName, out partType, out partSub);
        gameObject.tag = "Part";
        _FindPartImp(partName);

        skillInfoList.Clear();
        XmlElement skillNode = PartDefine.GetSkillNode(partName);
        if (skillNode != null)
        {
            skillInfoList.LoadXml(skillNode, this);
        }
        if (data != null)
        {
            skillInfoList.Load(data.skillList, this);
        }

        charList.Clear();
        XmlElement charNode = PartDefine.GetCharacteristicNode(partName);
        if (charNode != null)
        {
            charList.LoadXml(this, charNode);
        }
        if (data != null)
        {
            charList.Load(this, data.charList);
        }
        _GrowOwnChars(PartDefine.GetLevelCharGainPercent(partName), PartDefine.GetStarCharGainPercent(partName));
    }

    /// <summary>
    /// The single part of a simple unit, from the unit's define.
    /// </summary>
    public void LoadSimpleUnit(XmlDocument doc, int level, int star)
    {
        _levelBase = Mathf.Max(1, level);
        _star = star;
        levelAdd = 0;
        partId = 0;
        partType = PartType.SimpleUnit;
        partSub = PartSub._Error;
        partImp = GetComponent<PartImp>();

        skillInfoList.Clear();
        XmlElement skillNode = SimpleUnitDefine.GetSkillsInfo(doc);
        if (skillNode != null)
        {
            skillInfoList.LoadXml(skillNode, this);
        }

        charList.Clear();
        XmlElement charNode = SimpleUnitDefine.GetCharacteristicsInfo(doc);
        if (charNode != null)
        {
            charList.LoadXml(this, charNode);
        }
        float levelPercent = doc.SelectSingleNode("/SimpleUnit/LevelUpCharGainPercent") != null ? SimpleUnitDefine.GetLevelCharGainPercent(doc) : 0f;
        float starPercent = doc.SelectSingleNode("/SimpleUnit/StarUpCharGainPercent") != null ? SimpleUnitDefine.GetStarCharGainPercent(doc) : 0f;
        _GrowOwnChars(levelPercent, starPercent);
    }

    /// <summary>
    /// A loaded characteristic with no level or star growth of its own grows by the define's
    /// percentages of its base.
    /// </summary>
    void _GrowOwnChars(float levelPercent, float starPercent)
    {
        for (int i = 0; i < charList.Count; i++)
        {
            Characteristic c = charList[i];
            if (c.valueLevelUpAdd == 0f && levelPercent != 0f)
            {
                c.valueLevelUpAdd = c.valueBase * levelPercent / 100f;
            }
            if (c.valueStarUpAdd == 0f && starPercent != 0f)
            {
                c.valueStarUpAdd = c.valueBase * starPercent / 100f;
            }
            charList.charList[i] = c;
        }
    }

    void _FindPartImp(string partName)
    {
        partImp = GetComponent<PartImp>();
        if (partImp != null)
        {
            return;
        }
        switch (partType)
        {
            case PartType.MainFrame:
            case PartType.Base:
                partImp = gameObject.AddComponent<MainFrame>();
                break;
            case PartType.ShieldGen:
                partImp = gameObject.AddComponent<ShieldGen>();
                break;
            case PartType.Armor:
                partImp = gameObject.AddComponent<Armor>();
                break;
            case PartType.Module:
            case PartType.Extend:
                partImp = gameObject.AddComponent<Extend>();
                break;
            case PartType.Weapon:
                // Like a simple unit's weapon, the weapon class is named by the define.
                string weaponClass = VSUtils.ReadAttrStr(PartDefine.GetInfo(partName), "class", string.Empty);
                Type t = weaponClass != string.Empty ? Type.GetType(weaponClass) : null;
                if (t != null)
                {
                    partImp = gameObject.AddComponent(t) as PartImp;
                }
                break;
        }
    }

    /// <summary>
    /// The slots of this part itself (not those of the parts plugged into it), in hierarchy order.
    /// </summary>
    List<Slot> _GetSlots()
    {
        List<Slot> slots = new List<Slot>();
        foreach (Slot s in GetComponentsInChildren<Slot>(true))
        {
            if (s.GetComponentInParent<Part>() == this)
            {
                slots.Add(s);
            }
        }
        return slots;
    }

    #endregion

    #region Characteristics

    /// <summary>
    /// Adds the global characteristics of the player (tech, drivers): the common ones, those for
    /// the unit's defence type and those for its name. They keep their provider, so they are shown
    /// as coming from it and ClearOthers takes them out again.
    /// </summary>
    public void ApplyGlobalChar(int playerId)
    {
        GlobalChars g = _GlobalChars(playerId);
        if (g == null)
        {
            return;
        }
        _ApplyList(g.commonChars, false);
        if (unit != null)
        {
            _ApplyList(g.GetDefenceTypeChars(unit.mainInfo.defenceType), false);
            _ApplyList(_UnitNameChars(g, unit.unitName), false);
        }
    }

    /// <summary>
    /// Same for the part of a simple unit; a summoned unit also gets the characteristics given
    /// to its summoner by name.
    /// </summary>
    public void ApplyGlobalCharSimpleUnit(int playerId, SimpleUnit unit, Unit summoner)
    {
        GlobalChars g = _GlobalChars(playerId);
        if (g == null)
        {
            return;
        }
        _ApplyList(g.commonChars, true);
        _ApplyList(g.GetDefenceTypeChars(unit.mainInfo.defenceType), true);
        _ApplyList(_UnitNameChars(g, unit.unitName), true);
        if (summoner != null)
        {
            _ApplyList(_UnitNameChars(g, summoner.unitName), true);
        }
    }

    static GlobalChars _GlobalChars(int playerId)
    {
        if (playerId < 0 || playerId >= GlobalBattle.chars.Length)
        {
            return null;
        }
        return GlobalBattle.chars[playerId];
    }

    static List<Characteristic> _UnitNameChars(GlobalChars g, string unitName)
    {
        GlobalChars.UnitNameChar c = g.unitNameChars.Find(x => x.name == unitName);
        return c != null ? c.chars : null;
    }

    void _ApplyList(List<Characteristic> list, bool simpleUnit)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            Characteristic c = list[i];
            bool apply = simpleUnit ? CharAppliable.ApplyCheckSimpleUnit(GetComponent<Unit>(), c.type, c.targetName) : CharAppliable.ApplyCheck(this, c.type, c.targetName);
            if (apply)
            {
                charList.ApplyFromOther(c);
            }
        }
    }

    /// <summary>
    /// Applies the common characteristics once all others are in: CommonLevelAdd raises the
    /// part's level (levelAdd).
    /// </summary>
    public void LoadCommonChar()
    {
        levelAdd = 0;
        levelAdd = charList.GetCharGainInt(CharType.CommonLevelAdd);
    }

    #endregion

    public void SetUnit(AssembleUnit unit)
    {
        foreach (Part p in GetComponentsInChildren<Part>(true))
        {
            p.unit = unit;
        }
    }

    public void LevelUp(int add)
    {
        _levelBase += add;
    }

    public void StarUp(int add)
    {
        _star += add;
    }

    /// <summary>
    /// The facing of the part, for directional armour.
    /// </summary>
    public Vector3 GetDirVector()
    {
        return transform.up;
    }

    /// <summary>
    /// Power cost of this part and all parts plugged under it.
    /// </summary>
    public int GetPowerCostAll()
    {
        int cost = 0;
        foreach (Part p in GetComponentsInChildren<Part>(true))
        {
            if (p.partType != PartType.SimpleUnit)
            {
                cost += PartDefine.GetPowerCost(p.name);
            }
        }
        return cost;
    }

    /// <summary>
    /// Adds the collider bounds of root and of every part under it.
    /// </summary>
    public void CalBoundingBox(Part root, List<Bounds> bounds)
    {
        foreach (Part p in root.GetComponentsInChildren<Part>())
        {
            foreach (Collider2D c in p.GetComponents<Collider2D>())
            {
                bounds.Add(c.bounds);
            }
        }
    }

    #region Save

    /// <summary>
    /// Appends the part tree as a Root element, parts by name, level and star (prefab units).
    /// </summary>
    public void SaveXml(XmlDocument doc, XmlElement parent)
    {
        XmlElement e = doc.CreateElement("Root");
        parent.AppendChild(e);
        _SaveXml(doc, e, false);
    }

    /// <summary>
    /// Writes this part into parent (the Root element of a custom unit) by warehouse id, and its
    /// plugged parts as Slot elements under it.
    /// </summary>
    public void SaveSlotXml(XmlDocument doc, XmlElement parent)
    {
        _SaveXml(doc, parent, true);
    }

    void _SaveXml(XmlDocument doc, XmlElement e, bool byId)
    {
        if (byId)
        {
            e.SetAttribute("id", partId.ToString());
        }
        else
        {
            e.SetAttribute("name", name);
            e.SetAttribute("level", _levelBase.ToString());
            e.SetAttribute("star", _star.ToString());
        }
        foreach (Slot s in _GetSlots())
        {
            if (s.partPlugin == null)
            {
                continue;
            }
            XmlElement slotNode = doc.CreateElement("Slot");
            slotNode.SetAttribute("slot", s.name);
            e.AppendChild(slotNode);
            s.partPlugin._SaveXml(doc, slotNode, byId);
        }
    }

    #endregion
}
