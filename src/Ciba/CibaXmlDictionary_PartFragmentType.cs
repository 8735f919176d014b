using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// A fragment-count dictionary that XmlSerializer stores as &lt;Item name="WeaponHeavy"&gt;5&lt;/Item&gt; elements.
/// </summary>
public class CibaXmlDictionary_PartFragmentType : Dictionary<PartFragmentType, int>, IXmlSerializable
{
    public CibaXmlDictionary_PartFragmentType() { }

    public XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        bool empty = reader.IsEmptyElement;
        reader.ReadStartElement();
        if (empty)
        {
            return;
        }
        reader.MoveToContent();
        while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                PartFragmentType key = (PartFragmentType)Enum.Parse(typeof(PartFragmentType), reader.GetAttribute("name"));
                this[key] = reader.ReadElementContentAsInt();
            }
            else
            {
                reader.Skip();
            }
            reader.MoveToContent();
        }
        reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
        foreach (KeyValuePair<PartFragmentType, int> pair in this)
        {
            writer.WriteStartElement("Item");
            writer.WriteAttributeString("name", pair.Key.ToString());
            writer.WriteValue(pair.Value);
            writer.WriteEndElement();
        }
    }
}
