/*
 * Loads per-unit configuration, keyed by unit name, from an asset into a static dictionary. Fields
 * left out of the XML keep the initial values declared here. Init must run before Get or Has, and
 * Has can guard Get for names that may be absent.
 */
using System.Xml.Serialization;
using UnityEngine;

//活动单位的位置
public enum VSUnitPosition
{
    None,

    PointA,//起始位置
    PointB,
    PointC,
    PointD,
    PointE,
    PointF,

    /// <summary>
    /// NotPosition comes after the six points, so PositionCount counts only PointA to PointF.
    /// </summary>
    NotPosition,
}

[XmlTypeAttribute("Item")]
public class VSUnitConfig
{
    [XmlAttribute]
    public string name;
    [XmlAttribute]
    public int buildPoint = 1;
    [XmlAttribute]
    public int unlockCost = 5000;
    [XmlAttribute]
    public int buildSkillPoint = 0;
    [XmlAttribute]
    public bool isBoss = false;
    [XmlAttribute]
    public float levelCostFactor = 1;
    [XmlAttribute]
    public VSUnitPosition position;
    [XmlAttribute]
    public VSUnitPosition position2;
    //给AI看的数据
    [XmlAttribute]
    public string ai = "VSUnitAI";
    [XmlAttribute]
    public float strength = 1;

    [XmlAttribute]
    public int limitCount = 0;
}

public class VSUnitConfigDefine
{
    public static CibaXmlDictionary_Item<VSUnitConfig> vsUnitConfigs;
    //单位可以移动到，出生点可以停留
    public const int PositionCount = 6;


    public static void Init()
    {
        vsUnitConfigs = DataUtils.LoadDataFromAsset<CibaXmlDictionary_Item<VSUnitConfig>>("Data/Define/VSUnitConfigDefine", true);
    }
    public static VSUnitConfig Get(string name)
    {
        return vsUnitConfigs[name];
    }

    public static bool Has(string name)
    {
        return vsUnitConfigs.ContainsKey(name);
    }
}
