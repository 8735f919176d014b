using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// A string-to-int dictionary that XmlSerializer stores as &lt;Item name="key"&gt;value&lt;/Item&gt; elements.
/// </summary>
public class CibaXmlDictionary_ContentInt : Dictionary<string, int>, IXmlSerializable
{
    public CibaXmlDictionary_ContentInt() { }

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
                string key = reader.GetAttribute("name");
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
        foreach (KeyValuePair<string, int> pair in this)
        {
            writer.WriteStartElement("Item");
            writer.WriteAttributeString("name", pair.Key);
            writer.WriteValue(pair.Value);
            writer.WriteEndElement();
        }
    }
}
