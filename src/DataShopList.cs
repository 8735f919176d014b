/*
 * Keeps the saved list of per-item shop records and loads or saves it as one XML file, named by
 * filename, in the save path. Load returns an empty list when no file exists. Get finds a record
 * by name, or creates one when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Xml.Serialization.XmlRootAttribute("ShopRecordList")]
public class DataShopList
{
    public const string filename = "ShopRecord";

    [System.Xml.Serialization.XmlElement("ShopRecord")]
    public List<DataShopRecord> shopList = new List<DataShopRecord>();

    public DataShopList() { }

    public void Save()
    {
        DataUtils.SaveDataToSave<DataShopList>(this, filename);
    }

    public DataShopRecord Get(string name)
    {
        DataShopRecord rcd = shopList.Find(x => x.name == name);
        // A missing record is added to the list but not saved; call Save to persist it.
        if (rcd == null)
        {
            rcd = new DataShopRecord(name);
            shopList.Add(rcd);
            return rcd;
        }
        else
        {
            return rcd;
        }
    }

    public void Check()
    {
    }

    public static DataShopList Load()
    {
        if (!CibaXmlFile.ExistsInSavePath(filename))
        {
            DataShopList rst = new DataShopList();
            return rst;
        }
        else
        {
            return CibaXmlSerialize.LoadFromSavePath<DataShopList>(filename);
        }
    }

    public void Refresh()
    {
    }
}
