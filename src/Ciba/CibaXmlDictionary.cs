using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// Base of the dictionaries that XmlSerializer stores as &lt;Item name="key"&gt; elements: ReadXml
/// walks the elements, keying each by ParseKey of its name and reading it with ReadValue. WriteXml
/// writes each entry as &lt;Item name="key"&gt;value&lt;/Item&gt;.
/// </summary>
public abstract class CibaXmlDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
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
                TKey key = ParseKey(reader.GetAttribute("name"));
                this[key] = ReadValue(reader);
            }
            else
            {
                reader.Skip();
            }
            reader.MoveToContent();
        }
        reader.ReadEndElement();
    }

    public virtual void WriteXml(XmlWriter writer)
    {
        foreach (KeyValuePair<TKey, TValue> pair in this)
        {
            writer.WriteStartElement("Item");
            writer.WriteAttributeString("name", pair.Key.ToString());
            writer.WriteValue(pair.Value);
            writer.WriteEndElement();
        }
    }

    protected abstract TKey ParseKey(string name);

    /// <summary>
    /// Reads the element at reader, consuming it.
    /// </summary>
    protected abstract TValue ReadValue(XmlReader reader);
}
