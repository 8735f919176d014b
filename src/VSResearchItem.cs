/*
 * Records an XML Item's name, completion flag and blueprint count, defaulting to false and zero.
 */
using System.Xml.Serialization;

[XmlType("Item")]
public class VSResearchItem
{
    [XmlAttributeAttribute]
    public string name;
    [XmlAttributeAttribute]
    public bool isComplete = false;
    [XmlAttributeAttribute]
    public int blueprintCount = 0;
}
