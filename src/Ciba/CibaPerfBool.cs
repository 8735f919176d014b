using UnityEngine;

/// <summary>
/// A yes/no preference kept in PlayerPrefs (as 1 or 0) under its key.
/// </summary>
public class CibaPerfBool
{
    string _key;
    bool _value;

    public CibaPerfBool(string key)
    {
        _key = key;
    }

    /// <summary>
    /// Reads the stored value, or the default when none is stored.
    /// </summary>
    public void Load(bool defaultValue)
    {
        _value = PlayerPrefs.GetInt(_key, defaultValue ? 1 : 0) != 0;
    }

    /// <summary>
    /// Stores the value at once.
    /// </summary>
    public void Set(bool value)
    {
        _value = value;
        PlayerPrefs.SetInt(_key, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static implicit operator bool(CibaPerfBool b)
    {
        return b._value;
    }
}
