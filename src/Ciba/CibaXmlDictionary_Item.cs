using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// A dictionary that XmlSerializer stores as a list of T elements (each T is an [XmlType("Item")]
/// class with a "name" attribute), keyed by that name:
/// &lt;Root&gt;&lt;Item name="A" .../&gt;&lt;Item name="B" .../&gt;&lt;/Root&gt;
/// </summary>
public class CibaXmlDictionary_Item<T> : Dictionary<string, T>, IXmlSerializable
{
    static XmlSerializer s_Serializer;

    static XmlSerializer serializer
    {
        get
        {
            if (s_Serializer == null)
            {
                s_Serializer = new XmlSerializer(typeof(T));
            }
            return s_Serializer;
        }
    }

    public CibaXmlDictionary_Item() { }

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
                T value = (T)serializer.Deserialize(reader);
                this[key] = value;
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
        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
        ns.Add("", "");
        foreach (T value in Values)
        {
            serializer.Serialize(writer, value, ns);
        }
    }
}
