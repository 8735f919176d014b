using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// A dictionary that XmlSerializer stores as a list of T elements (each T is an [XmlType("Item")]
/// class with a "name" attribute), keyed by that name:
/// &lt;Root&gt;&lt;Item name="A" .../&gt;&lt;Item name="B" .../&gt;&lt;/Root&gt;
/// </summary>
public class CibaXmlDictionary_Item<T> : CibaXmlDictionary<string, T>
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

    protected override string ParseKey(string name)
    {
        return name;
    }

    protected override T ReadValue(XmlReader reader)
    {
        return (T)serializer.Deserialize(reader);
    }

    public override void WriteXml(XmlWriter writer)
    {
        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
        ns.Add("", "");
        foreach (T value in Values)
        {
            serializer.Serialize(writer, value, ns);
        }
    }
}
