/*
 * Loads every bullet definition under Data/Info/Bullet once into a static table keyed by asset
 * name, and serves lookups from it. Init must run before Get, which otherwise reads a null table.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;

using CibaExtend;

[XmlRoot("Bullet")]
public class InfoBullet {
    [XmlElement("ModelRef")]
    public InfoModelRef modelRef;

    [XmlElement("ModelStyleRef")]
    public InfoModelStyleRef modelStyleRef;

    [XmlElement("Controller")]
    public InfoController infoController = new InfoController();

    [XmlElement("Param")]
    public Param param = new Param();

    [XmlIgnore]
    public string name;

    static Dictionary<string, InfoBullet> _dict;
    public static List<string> types;

    static CibaXmlSerialize.LoadAction<InfoBullet> sy;

    void _Init() { }

    /// <summary>
    /// Returns at once after the first call because _dict is already set. An entry whose callback
    /// throws is logged and left out of _dict, though its name may already have been appended to
    /// types; one case is a repeated name making Dictionary.Add fail.
    /// </summary>
    public static void Init() {
        if(_dict != null)
            return;
        _dict = new Dictionary<string, InfoBullet>();
        types = new List<string>();

        CibaXmlSerialize.LoadAllFromAsset<InfoBullet>("Data/Info/Bullet", (string name, InfoBullet info) => {
            try {
                info.name = name;
                info._Init();
                types.Add(name);
                _dict.Add(name, info);

            }
            catch(Exception) {
                Debug.LogError("Info/Bullet/" + name + " has some error");
            }
        });
    }
    /// <summary>
    /// Unknown names log an error and yield null, so callers must check the result.
    /// </summary>
    public static InfoBullet Get(string name) {
        InfoBullet ib;
        if(_dict.TryGetValue(name, out ib))
            return ib;

        Debug.LogError("Get info fail: " + name);
        return null;
    }
}

[XmlRoot("ControllerParam")]
public class InfoControllerParam : Param {}

[XmlRoot("Controller")]
public class InfoController {
    [XmlAttribute]
    public string name = string.Empty;
}
