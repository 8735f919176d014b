/*
 * An AssembleUnit built from a saved custom-unit document, looked up by id in
 * WorldData.customUnit, that can write itself back. Init and InitInEditor set the id, faction and
 * layer, then call _Init. _Init calls back ReadAssembleUnitXMLNodeImp, which fetches the document
 * and replaces the placeholder name "Loading_" plus id with the stored name. Save writes the same
 * Info, Data and Root layout that the loader reads.
 */
using CibaLibs;
using System.Xml;
using UnityEngine;

public class CustomUnit : AssembleUnit {
    public int customUnitId;
    public string nickName;

    public void Init(int id, int faction, int playerId)
	{
        this.unitClass = UnitClass.Custom;
        // Placeholder name until ReadAssembleUnitXMLNodeImp reads the stored one.
        this.unitName = "Loading_" + id.ToString();
        gameObject.name = unitName;
        this.customUnitId = id;
        this.playerId = playerId;
        this.faction = faction;
        // The layer is chosen after faction and playerId are set.
        gameObject.layer = LayerManager.GetLayer(this).unitLayer;

        _Init();
	}
    /// <summary>
    /// Relies on customUnitId being set first; a missing nickName becomes an empty string.
    /// </summary>
    protected override System.Xml.XmlDocument ReadAssembleUnitXMLNodeImp()
    {
        XmlDocument unitXML_doc = WorldData.customUnit.GetUnitDoc(customUnitId);
        XmlElement dataNode = (XmlElement)unitXML_doc.SelectSingleNode("/Unit/Data");
        nickName = CibaXmlUtils.ReadAttrStr(dataNode, "nickName", "");
        XmlElement infoNode = (XmlElement)unitXML_doc.SelectSingleNode("/Unit/Info");
        string unitName = VSUtils.ReadAttrStr(infoNode, "name", "");
        gameObject.name = unitName;
        this.unitName = unitName;
        return unitXML_doc;
    }

    /// <summary>
    /// Clears any previous build first, uses faction 0 and the default unit layer, and leaves
    /// playerId as it was.
    /// </summary>
    public void InitInEditor(int id)
	{
        this.Clear();
        this.unitName = "Loading_" + id.ToString();
        gameObject.name = unitName;
        this.customUnitId = id;
        faction = 0;
        
        gameObject.layer = LayerManager.GetDefaultUnitLayer();
        _Init();
	}

    /// <summary>
    /// Does nothing when there is no root part. The document holds Info with size, type, name and a
    /// yes/no shield flag, Data with the nickname, and Root, where the root part writes its slot
    /// tree. It is stored under customUnitId.
    /// </summary>
    public void Save()
    {
        if (rootPart == null)
        {
            return;
        }
        string filePath = "Unit/" + this.customUnitId;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", ""));
        XmlElement rootNode = xmlDoc.CreateElement("Unit");

        XmlElement infoNode = xmlDoc.CreateElement("Info");
        XmlElement rootData = xmlDoc.CreateElement("Root");
        XmlElement miscData = xmlDoc.CreateElement("Data");
        xmlDoc.AppendChild(rootNode);
        rootNode.AppendChild(infoNode);
        rootNode.AppendChild(miscData);
        rootNode.AppendChild(rootData);

        infoNode.SetAttribute("shield", this.shield != null ? "yes" : "no");
        infoNode.SetAttribute("unitSize", this.unitSize.ToString());
        infoNode.SetAttribute("unitType", this.unitType.ToString());
        infoNode.SetAttribute("name", this.unitName);
        miscData.SetAttribute("nickName", this.nickName);
        rootPart.SaveSlotXml(xmlDoc, rootData);
        WorldData.customUnit.SaveUnitDoc(this.customUnitId, xmlDoc);
    }
}
