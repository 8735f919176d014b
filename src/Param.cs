/*
 * Holds the attributes of one XML element as string pairs, with the name attribute kept apart in
 * the name field. The typed getters parse on read and fall back to the default only when the key
 * is absent.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[Serializable]
[XmlRoot("Param")]
public class Param : Dictionary<string, string>, IXmlSerializable {
    public string name = string.Empty;

    /// <summary>
    /// Walks every attribute of the current element, then reader.Read moves past the element so the
    /// serializer continues with the next node.
    /// </summary>
    public void ReadXml(XmlReader reader) {
        reader.MoveToFirstAttribute();
        while(true) {
            string key = reader.Name;
            string value = reader.Value;
            if(key == "name") {
                name = value;
            }
            else {
                Add(key, value);
            }
            if(reader.MoveToNextAttribute() == false) {
                break;
            }
        }
        reader.Read();
    }

    public void WriteXml(XmlWriter writer) {
    }

    public System.Xml.Schema.XmlSchema GetSchema() {
        return null;
    }


    public T GetEnum<T>(string name, T defaultValue) {
        string tmp;
        if(TryGetValue(name, out tmp)) {
            return (T)Enum.Parse(typeof(T), tmp);
        }
        return defaultValue;
    }
    /// <summary>
    /// Parses a |-separated list of enum names and ORs their integer values: with members A=1 and
    /// B=4, "A|B" gives 5. An empty string returns the default, and an unknown name makes
    /// Enum.Parse throw.
    /// </summary>
    public T GetEnumCombin<T>(string name, T defaultValue = default(T)) {
        string tmp;
        if(TryGetValue(name, out tmp)) {
            if(tmp == string.Empty) {
                return defaultValue;
            }
            string[] ss = tmp.Split('|');
            int flags = 0;
            for(int i = 0; i < ss.Length; i++) {
                var e = (T)Enum.Parse(typeof(T), ss[i]);
                int ie = Convert.ToInt32(e);
                flags |= ie;
            }
            return (T)Enum.ToObject(typeof(T), flags);
        }
        return defaultValue;
    }
    public int GetInt(string name, int defaultValue = 0) {
        string tmp;
        if(TryGetValue(name, out tmp)) {
            return int.Parse(tmp);
        }
        return defaultValue;
    }
    /// <summary>
    /// A present value counts as true only for the exact spellings listed. Any other value,
    /// including "TRUE" or "false", gives false rather than the default.
    /// </summary>
    public bool GetBool(string name, bool defaultValue = false) {
        string tmp;
        if(TryGetValue(name, out tmp)) {
            switch(tmp) {
                case "true":
                case "True":
                case "yes":
                case "on":
                case "1":
                    return true;
                default:
                    return false;
            }
        }
        return defaultValue;
    }
    /// <summary>
    /// Uses the invariant culture so "1.5" parses the same on every locale. GetInt and GetEnum
    /// throw on text they cannot parse.
    /// </summary>
    public float GetFloat(string name, float defaultValue = 0f) {
        string tmp;
        if(TryGetValue(name, out tmp)) {
            return float.Parse(tmp, System.Globalization.CultureInfo.InvariantCulture);
        }
        return defaultValue;
    }
    public string GetStr(string name, string defaultValue = "") {
        string tmp;
        if(TryGetValue(name, out tmp)) {
            return tmp;
        }
        return defaultValue;
    }
}
