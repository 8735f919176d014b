/*
 * Keeps the simple unit XML documents from Data/Define/SimpleUnit by name, and reads fixed
 * sections of one such document. The element getters return the node at a fixed path under the
 * SimpleUnit root, or null when the path is absent, since SelectSingleNode returns null and
 * casting null succeeds. The value getters read one attribute of such a node and use their stated
 * default when that attribute is missing from a present element.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

using CibaExtend;

public class SimpleUnitDefine {
    private static Dictionary<string, XmlDocument> m_DocDict = new Dictionary<string, XmlDocument>();
    public static void Init() {
        // Replaces the whole table on every call. Before the first call, GetUnitDoc finds nothing
        // and returns null.
        m_DocDict = VSUtils.LoadAllFromAsset.Invoke("Data/Define/SimpleUnit");
    }

    public static Dictionary<string, XmlDocument> GetAllUnitDoc() {
        return m_DocDict;
    }

    public static XmlDocument GetUnitDoc(string name) {
        XmlDocument doc;
        if(m_DocDict.TryGetValue(name, out doc))
            return doc;
        return null;
    }

    public static XmlElement GetUnitInfo(XmlDocument doc) {
        string xPath = "/SimpleUnit/Info";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node;
    }
    /// <summary>
    /// GetDefenceType and GetPathSize both read attributes of the MainFrame element, whose Engine
    /// child is what GetEngineInfo returns.
    /// </summary>
    public static DefenceType GetDefenceType(XmlDocument doc) {
        string xPath = "/SimpleUnit/MainFrame";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node.ReadAttrEnum<DefenceType>("defenceType", DefenceType.Light);
    }
    public static float GetPathSize(XmlDocument doc) {
        string xPath = "/SimpleUnit/MainFrame";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node.ReadAttrFloat("pathSize", 0f);
    }
    /// <summary>
    /// Reads the damageType attribute from the same Weapon element that GetWeaponInfo returns
    /// whole.
    /// </summary>
    public static DamageType GetDamageType(XmlDocument doc) {
        string xPath = "/SimpleUnit/Weapon";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node.ReadAttrEnum<DamageType>("damageType", DamageType.Normal);
    }
    public static XmlElement GetWeaponInfo(XmlDocument doc) {
        string xPath = "/SimpleUnit/Weapon";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node;
    }
    public static XmlElement GetEngineInfo(XmlDocument doc) {
        string xPath = "/SimpleUnit/MainFrame/Engine";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node;
    }

    /// <summary>
    /// The part section is found by the enum member's name, so a document must name these child
    /// elements exactly after PartType members. BaseAttr, LevelUpAdd and StarUpAdd are looked up
    /// beneath that section.
    /// </summary>
    public static XmlElement GetBaseAttrInfo(XmlDocument doc, PartType partType) {
        string xPath = "/SimpleUnit/" + partType.ToString() + "/BaseAttr";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node;
    }
    public static XmlElement GetPartInfo(XmlDocument doc, PartType partType) {
        string xPath = "/SimpleUnit/" + partType.ToString();
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node;
    }
    public static XmlElement GetLevelUpAdd(XmlDocument doc, PartType partType) {
        string xPath = "/SimpleUnit/" + partType.ToString() + "/LevelUpAdd";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node;
    }
    public static XmlElement GetStarUpAdd(XmlDocument doc, PartType partType) {
        string xPath = "/SimpleUnit/" + partType.ToString() + "/StarUpAdd";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node;
    }

    /// <summary>
    /// Star and level gain percents sit in their own root-level elements, each holding the number
    /// in a value attribute, with 0 when absent.
    /// </summary>
    public static float GetStarCharGainPercent(XmlDocument doc) {
        string xPath = "/SimpleUnit/StarUpCharGainPercent";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node.ReadAttrFloat("value", 0f);
    }
    public static float GetLevelCharGainPercent(XmlDocument doc) {
        string xPath = "/SimpleUnit/LevelUpCharGainPercent";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node.ReadAttrFloat("value", 0f);
    }
    public static XmlElement GetSkillsInfo(XmlDocument doc) {
        string xPath = "/SimpleUnit/Skills";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node;
    }
    public static XmlElement GetCharacteristicsInfo(XmlDocument doc) {
        string xPath = "/SimpleUnit/Characteristics";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node;
    }
    public static XmlElement GetAllowDriverInfo(XmlDocument doc) {
        string xPath = "/SimpleUnit/AllowDrivers";
        XmlElement node = (XmlElement)doc.SelectSingleNode(xPath);
        return node;
    }
}
