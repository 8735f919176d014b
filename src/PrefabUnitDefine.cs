/*
 * Keeps the unit XML documents from Data/Unit in a name-keyed table. Each Init replaces the table,
 * and GetUnitDoc returns null for an unknown name or before Init.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

using CibaExtend;

public class PrefabUnitDefine {
    private static Dictionary<string, XmlDocument> m_DocDict = new Dictionary<string, XmlDocument>();

    public static void Init() {
        m_DocDict = VSUtils.LoadAllFromAsset.Invoke("Data/Unit");
    }
    public static Dictionary<string, XmlDocument> GetAllUnitDoc() {
        return m_DocDict;
    }
    public static XmlDocument GetUnitDoc(string name) {
        XmlDocument doc;
        if(m_DocDict.TryGetValue(name, out doc))
            return doc;
        return null;
    }
}
