/*
 * Stores the attributes of one XML element as string pairs, keeping the name attribute in its own
 * field. XmlSerializer calls ReadXml and WriteXml to map the element's attributes to the
 * dictionary. The typed getters then parse stored strings on demand, returning the default when a
 * key is absent.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

[Serializable]
[XmlRoot("DataFields")]
public class DataFields : Dictionary<string, string>, IXmlSerializable
{
    public string name = string.Empty;

    public XmlSchema GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Walks every attribute of the current element, then Read moves the reader past the element so
    /// the caller continues with the next node.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        reader.MoveToFirstAttribute();
        string attrName, attrValue;

        while (true)
        {
            attrName = reader.Name;
            attrValue = reader.Value;

            if (attrName == "name")
            {
                name = attrValue;
            }
            else
                Add(attrName, attrValue);

            bool more = reader.MoveToNextAttribute();
            if (!more)
                break;
        }
        reader.Read();
    }

    public void WriteXml(XmlWriter writer)
    {
        // The name is always written first, even when empty, followed by each stored pair.
        writer.WriteAttributeString("name", name);

        foreach (KeyValuePair<string, string> p in this)
        {
            writer.WriteAttributeString(p.Key, p.Value);
        }
    }

    /// <summary>
    /// Enum.Parse is case-sensitive here and throws on an unknown name instead of returning the
    /// default.
    /// </summary>
    public T GetEnum<T>(string name, T defaultValue)
    {
        string s;
        if (TryGetValue(name, out s))
        {
            return (T)Enum.Parse(typeof(T), s);
        }
        return defaultValue;
    }

    public T GetEnumCombin<T>(string name, T defaultValue = default(T))
    {
        string s;
        if (TryGetValue(name, out s))
        {
            if (s == string.Empty)
                return defaultValue;

            // Each |-separated name is parsed and its bits ORed: with A = 1 and B = 4, "A|B"
            // yields 5. An unknown name throws.
            string[] sa = s.Split('|');
            int allvalue = 0;
            for (int i = 0; i < sa.Length; i++)
            {
                T tvalue = (T)Enum.Parse(typeof(T), sa[i]);
                int ivalue = Convert.ToInt32(tvalue);
                allvalue |= ivalue;
            }

            T rtvalue = (T)Enum.ToObject(typeof(T), allvalue);

            return rtvalue;
        }
        return defaultValue;
    }

    /// <summary>
    /// A malformed value throws instead of returning the default. The same applies to GetFloat,
    /// which reads a dot as the decimal separator in any culture.
    /// </summary>
    public int GetInt(string name, int defaultValue = 0)
    {
        string s;
        if (TryGetValue(name, out s))
        {
            return int.Parse(s);
        }
        return defaultValue;
    }

    public bool GetBool(string name, bool defaultValue = false)
    {
        string s;
        if (TryGetValue(name, out s))
        {
            // Only these five spellings mean true; any other present value, such as "TRUE" or
            // "no", returns false, not the default.
            if (s == "true" || s == "True" || s == "yes" || s == "on" || s == "1")
                return true;
            else
                return false;
        }
        return defaultValue;
    }
    public float GetFloat(string name, float defaultValue = 0f)
    {
        string s;
        if (TryGetValue(name, out s))
        {
            return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        }
        return defaultValue;
    }

    public string GetStr(string name, string defaultValue = "")
    {
        string s;
        if (TryGetValue(name, out s))
        {
            return s;
        }
        return defaultValue;
    }

    public DateTime GetDateTime(string name, DateTime defaultValue)
    {
        string s;
        if (TryGetValue(name, out s))
        {
            DateTime dt;
            // Unlike GetInt and GetFloat, an unparsable date falls back to the default rather than
            // throwing; parsing uses the current culture.
            if(!DateTime.TryParse(s, out dt))
            {
                return defaultValue;
            }
            return dt;
        }
        return defaultValue;
    }


    /// <summary>
    /// Overwrites or adds the key, storing the value's ToString() text.
    /// </summary>
    public void Set(string name, object value)
    {
        if (ContainsKey(name))
        {
            this[name] = value.ToString();
        }
        else
            Add(name, value.ToString());
    }

}
