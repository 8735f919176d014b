using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// XmlSerializer save and load of data classes: from Resources text assets and from the save path.
/// Writes the same bytes as DataUtils (UTF-8 with BOM, no xsi/xsd namespaces, CibaXmlFile's format).
/// </summary>
public static class CibaXmlSerialize
{
    public delegate void LoadAction<T>(string name, T data);

    /// <summary>
    /// Calls cb once for each text asset in the folder, with the asset's name.
    /// </summary>
    public static void LoadAllFromAsset<T>(string resDir, LoadAction<T> cb) where T : new()
    {
        foreach (TextAsset asset in Resources.LoadAll<TextAsset>(resDir))
        {
            cb(asset.name, Deserialize<T>(asset.bytes));
        }
    }

    /// <summary>
    /// A missing asset gives a new T, or default(T) when createNewIfMissing is false. A broken one throws.
    /// </summary>
    public static T LoadFromAsset<T>(string resPath, bool createNewIfMissing = true) where T : new()
    {
        TextAsset asset = Resources.Load<TextAsset>(resPath);
        if (asset == null)
        {
            return createNewIfMissing ? new T() : default(T);
        }
        return Deserialize<T>(asset.bytes);
    }

    /// <summary>
    /// A missing or unreadable file gives a new T, or default(T) when createNewIfMissing is false.
    /// </summary>
    public static T LoadFromSavePath<T>(string name, bool createNewIfMissing = true) where T : new()
    {
        try
        {
            byte[] bytes = CibaXmlFile.ReadFromSavePath(name);
            if (bytes != null)
            {
                return Deserialize<T>(bytes);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("CibaXmlSerialize: " + name + ": " + e.Message);
        }
        return createNewIfMissing ? new T() : default(T);
    }

    public static void SaveToSavePath<T>(T data, string name)
    {
        CibaXmlFile.WriteToSavePath(name, Serialize(data));
    }

    public static byte[] Serialize<T>(T data)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            using (StreamWriter writer = new StreamWriter(ms, new UTF8Encoding(true)))
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("", "");
                new XmlSerializer(typeof(T)).Serialize(writer, data, ns);
            }
            return ms.ToArray();
        }
    }

    public static T Deserialize<T>(byte[] bytes)
    {
        using (MemoryStream ms = new MemoryStream(bytes))
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(ms);
        }
    }
}
