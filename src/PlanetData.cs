using System.Xml.Serialization;

/// <summary>
/// A free-roam planet of the world map: name, size (1 draws 175 units wide) and owning faction (a
/// key of Common.factions). Saved one file a planet, Planet/&lt;id&gt;, as VSWorldData.SaveAll
/// goes through its planets.
/// </summary>
[XmlRoot("Planet")]
public class PlanetData
{
    [XmlAttribute]
    public int id;
    [XmlAttribute]
    public string name = string.Empty;
    [XmlAttribute]
    public float size = 1f;
    [XmlAttribute]
    public int faction;

    public void Save()
    {
        if (!DataUtils.ExistsDirInSave("Planet"))
        {
            System.IO.Directory.CreateDirectory(Common.GetSavePath() + "/Planet");
        }
        DataUtils.SaveDataToSave(this, "Planet/" + id);
    }
}
