using System;
using System.Globalization;
using System.Xml;

/// <summary>
/// Attribute readers for XmlElement, usable as static calls or as extension methods. Each returns
/// its default when the attribute is absent.
/// </summary>
public static class CibaXmlUtils
{
    public static string ReadAttrStr(this XmlElement e, string name, string def = "")
    {
        if (!e.HasAttribute(name))
        {
            return def;
        }
        return e.GetAttribute(name);
    }

    public static int ReadAttrInt(this XmlElement e, string name, int def = 0)
    {
        if (!e.HasAttribute(name))
        {
            return def;
        }
        return int.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture);
    }

    public static float ReadAttrFloat(this XmlElement e, string name, float def = 0)
    {
        if (!e.HasAttribute(name))
        {
            return def;
        }
        return float.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture);
    }

    public static bool ReadAttrBool(XmlElement e, string name, bool def = false)
    {
        if (!e.HasAttribute(name))
        {
            return def;
        }
        return bool.Parse(e.GetAttribute(name));
    }

    /// <summary>
    /// The attribute holds the enum member's name.
    /// </summary>
    public static T ReadAttrEnum<T>(this XmlElement e, string name, T def = default(T))
    {
        if (!e.HasAttribute(name))
        {
            return def;
        }
        return (T)Enum.Parse(typeof(T), e.GetAttribute(name));
    }

    /// <summary>
    /// The attribute split at sep; an empty array when it is absent or empty.
    /// </summary>
    public static string[] ReadAttrStrList(XmlElement e, string name, char sep)
    {
        string s = e.GetAttribute(name);
        if (s.Length == 0)
        {
            return new string[0];
        }
        return s.Split(sep);
    }
}
