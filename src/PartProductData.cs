using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Parts in production at the workshop (the black market): each product runs until its end time
/// and is then complete. Refresh, run through VSWorldData.TimeRefresh, advances them on network
/// time only, so the device clock cannot speed them up.
/// </summary>
[XmlRoot("PartProduct")]
public class PartProductData
{
    public const string filename = "PartProduct";

    public class Product
    {
        [XmlAttribute]
        public string name = string.Empty;
        [XmlAttribute]
        public PartProductState state;
        [XmlAttribute]
        public System.DateTime endTime;
    }

    [XmlElement("Product")]
    public List<Product> products = new List<Product>();

    public static PartProductData Load()
    {
        if (DataUtils.ExistsFileInSave(filename))
        {
            return DataUtils.LoadDataFromSave<PartProductData>(filename, true);
        }
        return new PartProductData();
    }

    public void Save()
    {
        DataUtils.SaveDataToSave(this, filename);
    }

    public void Refresh()
    {
        if (!CibaNetworkTime.isStateOK) return;
        System.DateTime now = CibaNetworkTime.time;
        bool changed = false;
        foreach (Product p in products)
        {
            if (p.state == PartProductState.Progressing && now >= p.endTime)
            {
                p.state = PartProductState.Complete;
                changed = true;
            }
        }
        if (changed)
        {
            Save();
        }
    }
}
