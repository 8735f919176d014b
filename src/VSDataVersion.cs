/*
 * Keeps the save data's version in its own file. Transfer runs each upgrade step in order until
 * the data reaches VSConst.version. Each step acts only on its own source version, so a 1.5 save
 * passes through the 1.5 step unchanged and the 1.6 step takes it to 1.6.
 */
using UnityEngine;
[System.Xml.Serialization.XmlRootAttribute("VSDataVersion")]
//数据组件的版本升级
public class VSDataVersion
{
    static VSDataVersion instance;
    public const string filename = "VSDataVersion";
    [System.Xml.Serialization.XmlElement("Version")]
    public string version = string.Empty;

    public VSDataVersion()
    {
    }

    static private void Save()
    {
        CibaXmlSerialize.SaveToSavePath<VSDataVersion>(instance, filename);
    }

    static private void Load()
    {
        if (!CibaXmlFile.ExistsInSavePath(filename))
        {
            instance = new VSDataVersion();
        }
        else
        {
            instance = CibaXmlSerialize.LoadFromSavePath<VSDataVersion>(filename);
        }
    }

    static public void Transfer()
    {
        Load();
        if (instance.version != VSConst.version)
        {
            if(instance.version == string.Empty)
            {
                instance.version = "1.4";//老存档没有版本号只有进度到了1.4
            }
            instance.version = VSDataTransfer_1_5.Transfer(instance.version);
            instance.version = VSDataTransfer_1_6.Transfer(instance.version);
            // The version is saved even when it still doesn't match, after an error is logged.
            if(instance.version != VSConst.version)
            {
                Debug.LogError("End data transfer,but instance.version != VSConst.version");
            }
            Save();
        }
    }

    
}
