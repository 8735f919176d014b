/*
 * Describes one part as stored in XML attributes and child elements, with its sub and type derived
 * rather than saved.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlType("PartData")]
public class PartData
{
    [XmlAttribute]
    public int id;
    [XmlAttribute]
    public string name;

    [XmlAttribute]
    public string agentName;

    [XmlAttribute]
    public int level;
    [XmlAttribute]
    public int star;
    [XmlAttribute]
    public int quality;

    [XmlAttribute]
    public float valueRate;

    [XmlIgnore]
    public int installOn;

    [XmlIgnore]
    public PartSub sub;

    [XmlIgnore]
    public PartType type;

    [XmlElement("Characteristic")]
    public List<Characteristic> charList = new List<Characteristic>();

    [XmlElement("Skill")]
    public List<SkillData> skillList = new List<SkillData>();

    /// <summary>
    /// The copy gets id and installOn reset to 0, sub and type looked up again from the name, and
    /// new lists holding the same entries, so adding to the clone's lists leaves the source's
    /// untouched.
    /// </summary>
    public PartData Clone()
    {
        return new PartData {
            id = 0,
            name = name,
            agentName = agentName,
            level = level,
            star = star,
            quality = quality,
            installOn = 0,
            sub = PartDefine.GetSub(name),
            type = PartDefine.GetType(name),
            valueRate = valueRate,
            charList = new List<Characteristic>(charList),
            skillList = new List<SkillData>(skillList)
        };
    }
}
