/// <summary>
/// Holds one shop entry's display name, purchase count and extra fields, serialized as a ShopRecord
/// element.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute("ShopRecord")]
public class DataShopRecord
{
    //显示面板的名称
    [System.Xml.Serialization.XmlAttribute]
    public string name = string.Empty;

    //已购买次数
    [System.Xml.Serialization.XmlAttribute]
    public int boughtCount = 0;

    [System.Xml.Serialization.XmlElement("Fields")]
    public DataFields dataFields = new DataFields();

    /// <summary>
    /// Needed by XmlSerializer.
    /// </summary>
    public DataShopRecord() { }
    public DataShopRecord(string name)
    {
        this.name = name;
    }
}
