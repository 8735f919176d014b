/*
 * Maps a style and a name to a prefab loaded from Resources, using one table per Style (indexed by
 * the enum value) plus a Default table consulted when the style's table lacks the name. Init must
 * run before any lookup. It loads the Basic definition files, then, when the high-quality effects
 * option is on, overlays the High files on top. Instantiate clones the found prefab, and the Unit
 * overloads forward the unit's style.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

using CibaExtend;

public class StyleDefine {
    static bool useHighQuality = true;
    static Dictionary<string, GameObject>[] m_Dict;
    static Dictionary<string, GameObject> m_DictDefault;


    /// <summary>
    /// A name mapped to NONE is present with a null value, so it returns null here without falling
    /// back to Default or logging.
    /// </summary>
    public static GameObject GetProtoType(Style style, string name) {
        GameObject pt = null;
        if(m_Dict[(int)style].TryGetValue(name, out pt))
            return pt;
        if(m_DictDefault.TryGetValue(name, out pt))
            return pt;
        Debug.LogError(string.Format("<{0}><{1}> style no found", style.ToString(), name));
        return null;
    }
    public static GameObject Instantiate(Style style, string name) {
        GameObject proto = GetProtoType(style, name);
        if(proto == null)
            return null;
        // Unity names a clone after its prefab plus a (Clone) suffix; resetting the name gives the
        // instance the prototype's exact name.
        GameObject go = UnityEngine.Object.Instantiate(proto) as GameObject;
        go.name = proto.name;
        return go;
    }

    public static string HasProtoLook(Style style, string name, int look) {
        if(m_Dict[(int)style].ContainsKey(name + "_LOOK" + look)) {
            return name + "_LOOK" + look;
        }
        return string.Empty;
    }
    /// <summary>
    /// Checks for a key with a Flyer_ prefix but returns the name without it. For example, name Gun
    /// with look 2 checks Flyer_Gun_LOOK2 and returns Gun_LOOK2; an empty string means no match.
    /// </summary>
    public static string HasProtoLookFlyer(Style style, string name, int look) {
        if(m_Dict[(int)style].ContainsKey("Flyer_" + name + "_LOOK" + look)) {
            return name + "_LOOK" + look;
        }
        return string.Empty;
    }

    public static GameObject Instantiate(Unit u, string name) {
        if(u == null)
            return null;
        return Instantiate(u.style, name);
    }
    public static GameObject GetProtoType(Unit u, string name) {
        if(u == null)
            return null;
        return GetProtoType(u.style, name);
    }


    /// <summary>
    /// Runs the full load only on the first call, or when VSOption.highQualityFx has changed since
    /// the last load; in that second case all three tables are cleared first.
    /// </summary>
    public static void Init() {
        if(m_Dict == null) {
            useHighQuality = VSOption.highQualityFx;
            m_Dict = new Dictionary<string, GameObject>[2];
            m_Dict[(int)Style.Human] = new Dictionary<string, GameObject>();
            m_Dict[(int)Style.Alien] = new Dictionary<string, GameObject>();
            m_DictDefault = new Dictionary<string, GameObject>();
        }
        else {
            if(useHighQuality != VSOption.highQualityFx)
            {
                m_Dict[(int)Style.Human].Clear();
                m_Dict[(int)Style.Alien].Clear();
                m_DictDefault.Clear();
                useHighQuality = VSOption.highQualityFx;
            }
            else
            {
                return;
            }
        }

        {//Basic
            string path = "Data/Define/Style/Basic";
            Dictionary<string, XmlDocument> dictStyle = CibaXmlLoad.LoadAllFromAsset(path);
            foreach(var pair in dictStyle) {
                Dictionary<string, GameObject> dict = null;
                // Only files named Default, Human or Alien are used; any other file in the folder
                // is skipped.
                switch(pair.Key) {
                    case "Default": dict = m_DictDefault; break;
                    case "Human": dict = m_Dict[(int)Style.Human]; break;
                    case "Alien": dict = m_Dict[(int)Style.Alien]; break;
                }
                if(dict == null)
                    continue;
                XmlElement xmlStyle = (XmlElement)pair.Value.SelectSingleNode("/Style");
                foreach(XmlElement ele in xmlStyle.ChildNodes) {
                    // NONE registers the name with a null prefab. Dictionary.Add makes a repeated
                    // element name in one file throw and stop Init.
                    if("NONE" == ele.GetAttribute("value")){
                        dict.Add(ele.Name, null);
                        continue;
                    }
                    GameObject obj = Resources.Load<GameObject>(ele.GetAttribute("value"));
                    if(obj != null) {
                        dict.Add(ele.Name, obj);
                    }
                    else {
                        Debug.LogError(string.Format("Style <{0}><{1}><{2}> create fail", pair.Key, ele.Name, ele.GetAttribute("value")));
                    }
                }                    
            }
        }

        if(useHighQuality)
        {
            string path = "Data/Define/Style/High";
            Dictionary<string, XmlDocument> dictStyle = CibaXmlLoad.LoadAllFromAsset(path);
            foreach(var pair in dictStyle) {
                Dictionary<string, GameObject> dict = null;
                switch(pair.Key) {
                    case "Default": dict = m_DictDefault; break;
                    case "Human": dict = m_Dict[(int)Style.Human]; break;
                    case "Alien": dict = m_Dict[(int)Style.Alien]; break;
                }
                if(dict == null)
                    continue;
                XmlElement xmlStyle = (XmlElement)pair.Value.SelectSingleNode("/Style");
                foreach(XmlElement ele in xmlStyle.ChildNodes) {
                    // Here NONE is ignored, so the Basic entry stays. Loaded High prefabs replace
                    // Basic ones of the same name or add new ones.
                    if("NONE" == ele.GetAttribute("value")) {
                        continue;
                    }
                    GameObject obj = Resources.Load<GameObject>(ele.GetAttribute("value"));
                    if(obj != null) {
                        if(dict.ContainsKey(ele.Name)) {
                            dict[ele.Name] = obj;
                        }
                        else {
                            dict.Add(ele.Name, obj);
                        }
                    }
                    else {
                        Debug.LogError(string.Format("Style <{0}><{1}><{2}> create fail or invalid", pair.Key, ele.Name, ele.GetAttribute("value")));
                    }
                }
            }
        }
    }
}
