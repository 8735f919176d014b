/*
 * Loads model definitions once from each subfolder listed in Init, keys them as folder plus asset
 * name, and resolves each one's prefab from Resources at load time. Get logs on a miss, while
 * GetIfHas returns null silently; both need Init to have run first. The Ref and Basic classes are
 * the XML shapes for model references and the prefab path.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;

using CibaExtend;

[XmlRoot("Model")]
public class InfoModel {
    [XmlElement("ModelBasic")]
    public InfoModelBasic infoBasic = new InfoModelBasic();

    [XmlElement("Param")]
    public Param param = new Param();

    [XmlIgnore]
    public string name;

    static Dictionary<string, InfoModel> _dict;
    public static List<string> types;

    public static void Init() {
        if(_dict != null)
            return;
        // Subfolders to scan under Data/Info/Model. An asset named Missile in Bullet would be
        // stored as Bullet/Missile.
        string[] path = new string[] { "Bullet" };
        _dict = new Dictionary<string, InfoModel>();
        types = new List<string>();

        for(int i = 0; i < path.Length; i++) {
            CibaXmlSerialize.LoadAllFromAsset<InfoModel>("Data/Info/Model/" + path[i], (string name, InfoModel info) => {
                try {
                    string name2 = path[i] + "/" + name;
                    info.name = name2;

                    // Prefab paths are relative to a Model folder in Resources. A missing prefab
                    // is logged, but the entry is still registered with a null prefabType.
                    info.infoBasic.prefabType = Resources.Load<GameObject>("Model/" + info.infoBasic.prefab);
                    if(info.infoBasic.prefabType == null) {
                        Debug.LogError("Info/Model/" + path[i] + "/" + name + " prefab no found");
                    }

                    types.Add(name2);
                    _dict.Add(name2, info);
                }
                catch(Exception) {
                    Debug.LogError("Info/Model/" + path[i] + "/" + name + " has some error");
                }
            });
        }
    }
    public static InfoModel Get(string name) {
        InfoModel ib;
        if(_dict.TryGetValue(name, out ib))
            return ib;

        Debug.LogError("Get info fail: " + name);
        return null;
    }
    public static InfoModel GetIfHas(string name) {
        InfoModel ib;
        if(_dict.TryGetValue(name, out ib)) {
            return ib;
        }
        return null;
    }
}

[XmlRoot("ModelRef")]
public class InfoModelRef {
    [XmlAttribute]
    public string name = string.Empty;
    [XmlAttribute]
    public float scale = 1;
    [XmlAttribute]
    public string color = string.Empty;
    [XmlAttribute]
    public string skin = string.Empty;
}
[XmlRoot("ModelStyleRef")]
public class InfoModelStyleRef {
    [XmlAttribute]
    public string name = string.Empty;
    /// <summary>
    /// Defaults to -1 when the attribute is absent, unlike InfoModelRef, whose scale defaults to 1.
    /// </summary>
    [XmlAttribute]
    public float scale = -1;
    [XmlAttribute]
    public string color = string.Empty;
    [XmlAttribute]
    public string skin = string.Empty;
}
[XmlRoot("ModelBasic")]
public class InfoModelBasic {
    [XmlAttribute]
    public string prefab = string.Empty;
    [XmlIgnore]
    public GameObject prefabType;
}
