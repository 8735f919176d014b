using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// XmlDocument loading from Resources text assets and from the save path (see CibaXmlFile for the file format).
/// </summary>
public static class CibaXmlLoad
{
    /// <summary>
    /// Null when there is no such asset.
    /// </summary>
    public static XmlDocument LoadFromAsset(string resPath)
    {
        TextAsset asset = Resources.Load<TextAsset>(resPath);
        if (asset == null)
        {
            return null;
        }
        return _Load(asset.bytes);
    }

    /// <summary>
    /// Every text asset in the folder, keyed by asset name.
    /// </summary>
    public static Dictionary<string, XmlDocument> LoadAllFromAsset(string resDir)
    {
        Dictionary<string, XmlDocument> docs = new Dictionary<string, XmlDocument>();
        foreach (TextAsset asset in Resources.LoadAll<TextAsset>(resDir))
        {
            docs[asset.name] = _Load(asset.bytes);
        }
        return docs;
    }

    /// <summary>
    /// Null when the file does not exist, unless defaultXml is given: then a document parsed from it.
    /// </summary>
    public static XmlDocument LoadFromSavePath(string name, string defaultXml = "")
    {
        byte[] bytes = CibaXmlFile.ReadFromSavePath(name);
        if (bytes == null)
        {
            if (string.IsNullOrEmpty(defaultXml))
            {
                return null;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(defaultXml);
            return doc;
        }
        return _Load(bytes);
    }

    public static void SaveToSavePath(XmlDocument doc, string name)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(true);
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(ms, settings))
            {
                doc.Save(writer);
            }
            CibaXmlFile.WriteToSavePath(name, ms.ToArray());
        }
    }

    static XmlDocument _Load(byte[] bytes)
    {
        XmlDocument doc = new XmlDocument();
        using (MemoryStream ms = new MemoryStream(bytes))
        {
            doc.Load(ms);
        }
        return doc;
    }
}
