using System.Xml;

/// <summary>
/// A string-to-int dictionary that XmlSerializer stores as &lt;Item name="key"&gt;value&lt;/Item&gt; elements.
/// </summary>
public class CibaXmlDictionary_ContentInt : CibaXmlDictionary<string, int>
{
    public CibaXmlDictionary_ContentInt() { }

    protected override string ParseKey(string name)
    {
        return name;
    }

    protected override int ReadValue(XmlReader reader)
    {
        return reader.ReadElementContentAsInt();
    }
}
