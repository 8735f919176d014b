/*
 * Tracks custom unit designs kept as one XML file per integer id under Unit in the save folder.
 * Load builds the id list from file names, and GetUnitDoc reads through a per-instance cache that
 * the save methods also update.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;
using UnityEngine;

public class CustomUnitData
{
    const string dir = "Unit";
    public List<int> unitIdList = new List<int>();



    /// <summary>
    /// Creates the Unit directory when missing, then parses every file name as an int; a name that
    /// is not an integer throws FormatException.
    /// </summary>
    public static CustomUnitData Load()
    {
        CustomUnitData cud = new CustomUnitData();

        if (!CibaXmlFile.ExistsDirInSavePath(dir))
        {
            string unitDir = CibaGlobal.savePath + "/" + dir;
            Directory.CreateDirectory(unitDir);
        }

        string[] files = CibaXmlFile.GetFileNameInSavePath(dir);
        for (int i = 0; i < files.Length; i++)
        {
            cud.unitIdList.Add(int.Parse(files[i]));
        }

        return cud;
    }

    /// <summary>
    /// Creates a unit from the Human_Mini template when none exist.
    /// </summary>
    public void Check()
    {
        if(unitIdList.Count == 0)
        {
            CustomUnitTemplateDefine.CreateUnit("Human_Mini");
        }
    }


    Dictionary<int, XmlDocument> m_DocCache = new Dictionary<int, XmlDocument>();
    public XmlDocument GetUnitDoc(int id)
    {
        XmlDocument doc;
        // A failed load returns null without caching, so the next call tries the disk again.
        if(m_DocCache.TryGetValue(id, out doc))
        {
            return doc;
        }

        string file = dir + "/" + id;
        doc = CibaXmlLoad.LoadFromSavePath(file);
        if (doc != null)
        {
            m_DocCache.Add(id, doc);
        }

        return doc;
    }

    public void SaveUnitDoc(int id, XmlDocument doc)
    {
        m_DocCache[id] = doc;

        string file = dir + "/" + id;
        CibaXmlLoad.SaveToSavePath(doc, file);
    }

    public string GetNickName(int id)
    {
        XmlDocument doc = GetUnitDoc(id);
        string selectStr = "/Unit/Data";
        XmlElement root = (XmlElement)doc.SelectSingleNode(selectStr);
        string s = VSUtils.ReadAttrStr(root, "nickName", string.Empty);

        return s;
    }

    public string GetUnitName(int id)
    {
        XmlDocument doc = GetUnitDoc(id);
        string selectStr = "/Unit/Info";
        XmlElement root = (XmlElement)doc.SelectSingleNode(selectStr);
        string s = VSUtils.ReadAttrStr(root, "name", string.Empty);

        return s;
    }

    /// <summary>
    /// Returns one more than the largest id, or 1 for an empty list: ids 3, 7, 5 give 8.
    /// </summary>
    public int GenUnitId()
    {
        int id = 0;
        for (int i = 0; i < unitIdList.Count; i++)
        {
            if (unitIdList[i] >= id)
                id = unitIdList[i];
        }
        int newId = id + 1;

        return newId;
    }

    /// <summary>
    /// Dictionary.Add throws if the id is already cached, so pass an id from GenUnitId.
    /// </summary>
    public void NewUnitAndSaveDoc(int id, XmlDocument doc)
    {
        unitIdList.Add(id);
        m_DocCache.Add(id, doc);


        string file = dir + "/" + id;
        CibaXmlLoad.SaveToSavePath(doc, file);

    }
}
