using System;
using System.Xml;

/// <summary>
/// A fragment-count dictionary that XmlSerializer stores as &lt;Item name="WeaponHeavy"&gt;5&lt;/Item&gt; elements.
/// </summary>
public class CibaXmlDictionary_PartFragmentType : CibaXmlDictionary<PartFragmentType, int>
{
    public CibaXmlDictionary_PartFragmentType() { }

    protected override PartFragmentType ParseKey(string name)
    {
        return (PartFragmentType)Enum.Parse(typeof(PartFragmentType), name);
    }

    protected override int ReadValue(XmlReader reader)
    {
        return reader.ReadElementContentAsInt();
    }
}
