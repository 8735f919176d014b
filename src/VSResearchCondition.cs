/*
 * Holds one XML Item element whose attributes give a name, generic type, count, cost and
 * probability.
 */
using System.Xml.Serialization;

[XmlType("Item")]
public class VSResearchCondition
{
    [XmlAttributeAttribute]
    public string name;
    [XmlAttribute]
    public GenericType genericType;
    [XmlAttributeAttribute]
    public int count;
    [XmlAttributeAttribute]
    public int cost;
    [XmlAttributeAttribute]
    public float prob;
}
