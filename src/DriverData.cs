/*
 * Stores, for each unit, skill or turret name, the driver chip slots on it and turns installed
 * chips into stat effects. VSDriverData is a string-keyed dictionary of VSDriversInfo, and each
 * VSDriversInfo holds a list of VSDriverSlot. VSDriver is a chip definition that VSDriverDefine
 * looks up by the slot's driverName. GetOrNew pads or creates slot lists, and Check clears slots
 * whose chip definition is gone. SetGlobal and GetLevelUpAddForBaseSkill read installed slots and
 * get their values from VSDriver.GetValue, while saving happens only through Save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One chip slot holds its state, the installed chip's definition name and the chip level; new
/// locked slots carry an empty name and level 0.
/// </summary>
[System.Xml.Serialization.XmlType("Slot")]
public class VSDriverSlot
{
    [System.Xml.Serialization.XmlAttribute]
    public VSUnitDriverSlotState state;
    [System.Xml.Serialization.XmlAttribute]
    public string driverName;
    [System.Xml.Serialization.XmlAttribute]
    public int level;
}

[System.Xml.Serialization.XmlType("Item")]
public class VSDriversInfo
{
    [System.Xml.Serialization.XmlAttribute]
    //单位或技能 或炮塔的名字 (XXXX)
    public string name;

    [System.Xml.Serialization.XmlElement("Slot")]
    public List<VSDriverSlot> drivers = new List<VSDriverSlot>();

    /// <summary>
    /// Pads the slot list with locked slots up to the limit for units or for base skills; slots
    /// beyond the limit are kept and never removed.
    /// </summary>
    public void Check(bool isUnit)
    {
        int count = isUnit ? VSConst.maxDriverSlotCountUnit : VSConst.maxDriverSlotCountBaseSkicll;
        while (drivers.Count < count)
        {
            //都设置未解锁状态
            drivers.Add(new VSDriverSlot() { state = VSUnitDriverSlotState.Locked, driverName = string.Empty, level = 0 });
        }
    }

    /// <summary>
    /// Builds an entry with slotCount locked slots; a count of 0 or less gives an empty list.
    /// </summary>
    static public VSDriversInfo CreateNew(string name, int slotCount)
    {
        VSDriversInfo rst = new VSDriversInfo() { name = name };
        for (int i = 0; i < slotCount; i++)
        {
            //都设置未解锁状态
            rst.drivers.Add(new VSDriverSlot() { state = VSUnitDriverSlotState.Locked, driverName = string.Empty, level = 0 });
        }
        return rst;
    }
}

[System.Xml.Serialization.XmlRoot("VSDriverData")]
public class VSDriverData : CibaXmlDictionary_Item<VSDriversInfo>
{
    public const string filename = "VSDriverData";
    //驱动芯片的配置信息

    public VSDriverData() { }

    public void Save()
    {
        DataUtils.SaveDataToSave<VSDriverData>(this, filename);
    }

    /// <summary>
    /// An existing entry is padded by Check before it is returned. A new one gets the full slot
    /// count and is added to the dictionary, but it is not saved.
    /// </summary>
    public VSDriversInfo GetOrNew(string key,bool isUnit=true)
    {
        VSDriversInfo inst = null;
        if (this.TryGetValue(key, out inst))
        {
            inst.Check(isUnit);
            return inst;
        }
        inst = VSDriversInfo.CreateNew(key, isUnit ? VSConst.maxDriverSlotCountUnit : VSConst.maxDriverSlotCountBaseSkicll);
        this.Add(key, inst);
        return inst;
    }

    //部分芯片可能已经失效 检查并清空(例如装备芯片后被替换又改回去部分的配置文件没了就失效了,这样的芯片要重置为EMPTY  状态)
    public void Check()
    {
        // Only Installed slots whose definition no longer exists are reset; locked and empty slots
        // are left as they are.
        foreach (VSDriversInfo info in this.Values)
        {
            foreach (VSDriverSlot slot in info.drivers)
            {
                if (slot.state == VSUnitDriverSlotState.Installed
                  && !VSDriverDefine.Has(slot.driverName))
                {
                    slot.state = VSUnitDriverSlotState.Empty;
                    slot.level = 0;
                    slot.driverName = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Unlike GetOrNew, returns null for an unknown key and neither pads nor adds an entry.
    /// </summary>
    public VSDriversInfo Get(string key)
    {
        VSDriversInfo inst = null;
        if (this.TryGetValue(key, out inst))
        {
            return inst;
        }
        return null;
    }

    //获取给定名字的单位或技能图纸当前安装芯片给出的加法等级
    public int GetLevelUpAddForBaseSkill(string name)
    {
        VSDriversInfo inst = null;
        int rst = 0;
        // Sums GetValue for every installed LevelUp chip, each cast to int, which truncates:
        // valueBase 5 and valueLevelAdd 2.5 at level 2 give 7.5, so 7 is added. An unknown name
        // yields 0.
        if (this.TryGetValue(name, out inst))
        {
            foreach(VSDriverSlot slot in inst.drivers)
            {
                if(slot.state == VSUnitDriverSlotState.Installed)
                {
                    VSDriver d = VSDriverDefine.Get(slot.driverName);
                    if(d.driverMode == VSDriverMode.LevelUp)
                    {
                        rst += (int)d.GetValue(slot.level);
                    }
                }
            }
        }
        return rst;
    }

    /// <summary>
    /// Walks every installed slot of every entry and adds Global-scope characteristics to the list
    /// that chars keeps under the entry's name. The kind and number added depend on the chip's
    /// mode, and a mode matching none of the branches adds nothing.
    /// </summary>
    public void SetGlobal(GlobalChars chars)
    {
        foreach (VSDriversInfo i in this.Values)
        {
            foreach (VSDriverSlot n in i.drivers)
            {
                if (n.state != VSUnitDriverSlotState.Installed)
                {
                    continue;//不是已安装的行
                }
                VSDriver d = VSDriverDefine.Get(n.driverName);
                if (d.driverMode == VSDriverMode.Base)
                {
                    // A Base chip adds one characteristic of charType at GetValue for the slot
                    // level.
                    Characteristic c = new Characteristic(DriverCharProvider.inst, d.charType, d.GetValue(n.level), CharScope.Global, DriverCharProvider.Remark());
                    chars.GetOrCreateUnitNameChars(i.name).Add(c);
                }
                else if(d.driverMode == VSDriverMode.MultiChar)
                {
                    // A MultiChar chip adds two characteristics: the second uses charType2 and
                    // GetValue2.
                    List<Characteristic> charsOutput = chars.GetOrCreateUnitNameChars(i.name);
                    Characteristic charFirst = new Characteristic(DriverCharProvider.inst, d.charType, d.GetValue(n.level), CharScope.Global, DriverCharProvider.Remark());
                    charsOutput.Add(charFirst);
                    Characteristic charSecond = new Characteristic(DriverCharProvider.inst, d.charType2, d.GetValue2(n.level), CharScope.Global, DriverCharProvider.Remark());
                    charsOutput.Add(charSecond);
                }
                else if (d.driverMode == VSDriverMode.LevelUp)
                {
                    // A LevelUp chip becomes a CommonLevelAdd characteristic only when this name's
                    // research condition is not of generic type BaseSkill; base skills get nothing
                    // here.
                    GenericType gt = VSWorldData.reserach.GetResearchCondition(i.name).genericType;
                    if (gt != GenericType.BaseSkill)
                    {
                        List<Characteristic> charsOutput = chars.GetOrCreateUnitNameChars(i.name);
                        Characteristic charFirst = new Characteristic(DriverCharProvider.inst, CharType.CommonLevelAdd, d.GetValue(n.level), CharScope.Global, DriverCharProvider.Remark());
                        charsOutput.Add(charFirst);
                    }
                }
                else if (d.driverMode == VSDriverMode.Skill)
                {
                    List<Characteristic> charsOutput = chars.GetOrCreateUnitNameChars(i.name);
                    // The skill name is the chip name up to its first underscore, so "Laser_2"
                    // gives "Laser"; a name with no underscore is used whole.
                    string skillName = d.name.Split('_')[0];
                    string attributeName = d.attributeName;
                    Characteristic charFirst = new Characteristic(DriverCharProvider.inst, CharType.SkillSpecifiedAttributeAddPercent,
                        d.GetValue(n.level), CharScope.Global, DriverCharProvider.Remark(),
                        skillName, attributeName);
                    charsOutput.Add(charFirst);
                }
            }
        }
    }
}


/// <summary>
/// Chip definition read from XML, giving its mode, quality and one or two characteristic types
/// whose values grow linearly with level.
/// </summary>
[System.Xml.Serialization.XmlType("Item")]
public class VSDriver
{
    [System.Xml.Serialization.XmlAttribute]
    public string name;
    [System.Xml.Serialization.XmlAttribute]
    public string icon;
    [System.Xml.Serialization.XmlAttribute]
    public VSDriverMode driverMode;
    [System.Xml.Serialization.XmlAttribute]
    public int quality;
    [System.Xml.Serialization.XmlAttribute]
    public float prob;
    [System.Xml.Serialization.XmlAttribute]
    public CharType charType;
    [System.Xml.Serialization.XmlAttribute]
    public float valueBase;
    [System.Xml.Serialization.XmlAttribute]
    public float valueLevelAdd;
    [System.Xml.Serialization.XmlAttribute]
    public CharType charType2;
    [System.Xml.Serialization.XmlAttribute]
    public float valueBase2;
    [System.Xml.Serialization.XmlAttribute]
    public float valueLevelAdd2;
    [System.Xml.Serialization.XmlAttribute]
    public string attributeName;

    /// <summary>
    /// Base and MultiChar format localized characteristic text, with MultiChar putting the second
    /// characteristic on a new line. Skill and LevelUp both use DriverDesc with the name up to the
    /// first underscore, and any other mode returns an empty string.
    /// </summary>
    public string GetDesc(int level)
    {
        if (driverMode == VSDriverMode.Base)
        {
            float value = this.valueBase + (level - 1) * this.valueLevelAdd;
            return CibaLocalization.FormatCore("Char", charType.ToString(), CharTypeValueHelper.Format(charType, value));
        }
        else if(driverMode == VSDriverMode.MultiChar)
        {
            float value = this.valueBase + (level - 1) * this.valueLevelAdd;
            float value2 = this.valueBase2 + (level - 1) * this.valueLevelAdd2;
            return CibaLocalization.FormatCore("Char", charType.ToString(), CharTypeValueHelper.Format(charType, value)) +"\n"+
                CibaLocalization.FormatCore("Char",charType2.ToString(),CharTypeValueHelper.Format(charType2,value2));
        }
        else if (driverMode == VSDriverMode.Skill)
        {
            float value = this.valueBase + (level - 1) * this.valueLevelAdd;
            return CibaLocalization.FormatCore("DriverDesc",name.Split('_')[0],value);
        }
        else if (driverMode == VSDriverMode.LevelUp)
        {
            float value = this.valueBase + (level - 1) * this.valueLevelAdd;
            return CibaLocalization.FormatCore("DriverDesc", name.Split('_')[0], value);
        }
        return string.Empty;
    }


    /// <summary>
    /// Level 1 gives valueBase and each further level adds valueLevelAdd: base 10 and add 2 at
    /// level 4 give 16. Level 0 gives base minus one step.
    /// </summary>
    public float GetValue(int level)
    {
        float value = this.valueBase + (level - 1) * this.valueLevelAdd;
        return value;
    }

    /// <summary>
    /// Same linear rule for the second characteristic, which MultiChar chips use.
    /// </summary>
    public float GetValue2(int level)
    {
        float value = this.valueBase2 + (level - 1) * this.valueLevelAdd2;
        return value;
    }

    /// <summary>
    /// Cost grows linearly with level, and start and step both rise with quality. For a unit at
    /// quality 1 and level 3, start is 1500 and step 1200, so the cost is 1500 + 2 * 1200 = 3900.
    /// The non-unit case at quality 1 and level 1 costs 3000.
    /// </summary>
    public int GetLevelUpMoneyCost(int level,bool isUnit)
    {
        if (isUnit)
        {
            int Start = 800 + this.quality * 700;
            int Step = 500 + this.quality * 700;
            return Start + (level - 1) * Step;
        }
        else
        {
            int Start = 1200 + this.quality * 1800;
            int Step = 1000 + this.quality * 1800;
            return Start + (level - 1) * Step;
        }
    }

    /// <summary>
    /// Blueprint count follows the same linear shape. For a unit at quality 2 and level 2, start is
    /// 15 and step 13, so the cost is 28; the non-unit case at quality 0 and level 1 costs 14.
    /// </summary>
    public int GetLevelBlueprintCost(int level, bool isUnit)
    {
        if (isUnit)
        {
            int Start = 5 + this.quality * 5;
            int Step = 3 + this.quality * 5;
            return Start + (level - 1) * Step;
        }
        else
        {
            int Start = 14 + this.quality * 18;
            int Step = 12 + this.quality * 18;
            return Start + (level - 1) * Step;
        }

    }
}
