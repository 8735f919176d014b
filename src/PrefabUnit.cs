/*
 * Builds an assembled unit from a named XML definition and writes its part tree back to XML. Init
 * (for play) and InitInEditor (fixed level 1, faction 0, default layer) set name, level, faction
 * and layer, then call _Init, which gets its document through ReadAssembleUnitXMLNodeImp. Save
 * rebuilds a Unit document with Info and Parts elements from the root part.
 */
using System.Xml;

public class PrefabUnit : AssembleUnit {
    public void Init(string nameIn, int levelIn, int faction) {
        unitName = nameIn;
        gameObject.name = nameIn;
        level = levelIn;
        this.faction = faction;
        gameObject.layer = LayerManager.GetLayer(this).unitLayer;
        _Init();
    }

    protected override XmlDocument ReadAssembleUnitXMLNodeImp() {
        return PrefabUnitDefine.GetUnitDoc(unitName);        
    }

    public void InitInEditor(string nameIn) {
        Clear();
        unitName = nameIn;
        gameObject.name = nameIn;
        level = 1;
        faction = 0;
        gameObject.layer = LayerManager.GetDefaultUnitLayer();
        _Init();
    }

    public void Save() {
        string path = "Data/Unit/" + unitName;
        XmlDocument doc = new XmlDocument();
        XmlElement root = doc.CreateElement("Unit");
        XmlElement info = doc.CreateElement("Info");
        XmlElement parts = doc.CreateElement("Parts");
        doc.AppendChild(root);
        root.AppendChild(info);
        root.AppendChild(parts);
        // Info records only whether a shield object exists, as yes or no.
        info.SetAttribute("shield", this.shield != null ? "yes" : "no");
        // With no children or no root part, Parts is saved empty.
        if (transform.childCount > 0 && rootPart != null) {
            rootPart.GetComponent<Part>().SaveXml(doc, parts);
        }
        VSUtils.SaveToFile(doc, path);
    }
}
