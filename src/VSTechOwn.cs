/*
 * Pairs a tech type with its owned level, both stored as XML attributes.
 */
using System.Xml.Serialization;

public class VSTechOwn
{
    [XmlAttribute]
    public VSTechType type;
    [XmlAttribute]
    public int level;

    public VSTechOwn()
    {

    }
}
