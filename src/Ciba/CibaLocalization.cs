using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;

/// <summary>
/// Text tables by language. Each bank is one XML asset, Resources "Data/Lang/&lt;langDirName&gt;/&lt;bank&gt;":
///   &lt;Localization&gt;&lt;Category name="Default"&gt;&lt;Item name="Money"&gt;Money&lt;/Item&gt;...&lt;/Category&gt;...&lt;/Localization&gt;
/// The four built-in banks are Default (0), UI (1), Core (2) and Scene (3); Init appends the extra banks after
/// them, in order. UI keys sit in the UI bank's "Default" category, scene keys in the Scene bank's category named
/// after the current scene. Format strings use {0}-style placeholders, or named ones such as {attack} when the
/// arguments come as a dictionary.
/// </summary>
public static class CibaLocalization
{
    public const int BANK_DEFAULT = 0;
    public const int BANK_UI = 1;
    public const int BANK_CORE = 2;
    public const int BANK_SCENE = 3;

    const string DEFAULT_CATEGORY = "Default";
    static readonly string[] builtInBanks = { "Default", "UI", "Core", "Scene" };

    // bank → category → key → text
    static List<Dictionary<string, Dictionary<string, string>>> banks = new List<Dictionary<string, Dictionary<string, string>>>();
    static List<string> bankNames = new List<string>();

    /// <summary>
    /// The current scene's category in the Scene bank.
    /// </summary>
    public static string sceneName { get; set; }

    static string _langDirName;
    /// <summary>
    /// The language folder under Data/Lang: the CIBA_LANG setting, else English.
    /// </summary>
    public static string langDirName
    {
        get
        {
            if (_langDirName == null)
            {
                string lang = System.Environment.GetEnvironmentVariable("CIBA_LANG");
                _langDirName = string.IsNullOrEmpty(lang) ? "English" : lang;
            }
            return _langDirName;
        }
    }

    /// <summary>
    /// Loads the built-in banks and the extra ones, replacing what an earlier call loaded.
    /// </summary>
    public static void Init(string[] extraBanks)
    {
        banks.Clear();
        bankNames.Clear();
        foreach (string name in builtInBanks)
        {
            _LoadBank(name);
        }
        if (extraBanks != null)
        {
            foreach (string name in extraBanks)
            {
                _LoadBank(name);
            }
        }
    }

    static void _LoadBank(string bankName)
    {
        var bank = new Dictionary<string, Dictionary<string, string>>();
        banks.Add(bank);
        bankNames.Add(bankName);

        string path = "Data/Lang/" + langDirName + "/" + bankName;
        XmlDocument doc = CibaXmlLoad.LoadFromAsset(path);
        if (doc == null)
        {
            Debug.LogError("CibaLocalization: missing language table " + path);
            return;
        }

        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            XmlElement category = node as XmlElement;
            if (category == null || category.Name != "Category")
                continue;
            string categoryName = category.GetAttribute("name");
            Dictionary<string, string> items;
            if (!bank.TryGetValue(categoryName, out items))
            {
                items = new Dictionary<string, string>();
                bank.Add(categoryName, items);
            }
            foreach (XmlNode itemNode in category.ChildNodes)
            {
                XmlElement item = itemNode as XmlElement;
                if (item == null || item.Name != "Item")
                    continue;
                items[item.GetAttribute("name")] = item.InnerText;
            }
        }
    }

    static bool _TryGet(int bank, string category, string key, out string text)
    {
        text = null;
        if (bank < 0 || bank >= banks.Count || category == null || key == null)
            return false;
        Dictionary<string, string> items;
        if (!banks[bank].TryGetValue(category, out items))
            return false;
        return items.TryGetValue(key, out text);
    }

    /// <summary>
    /// A missing entry gives the key itself.
    /// </summary>
    public static string Get(int bank, string category, string key)
    {
        string text;
        if (_TryGet(bank, category, key, out text))
            return text;
        return key;
    }

    public static string GetEmptyIfNull(int bank, string category, string key)
    {
        string text;
        if (_TryGet(bank, category, key, out text))
            return text;
        return string.Empty;
    }

    public static string Get(string key)
    {
        return Get(BANK_DEFAULT, DEFAULT_CATEGORY, key);
    }

    public static string Get(string category, string key)
    {
        return Get(BANK_DEFAULT, category, key);
    }

    public static string GetCore(string category, string key)
    {
        return Get(BANK_CORE, category, key);
    }

    public static string GetUI(string key)
    {
        return Get(BANK_UI, DEFAULT_CATEGORY, key);
    }

    public static string GetScene(string key)
    {
        return Get(BANK_SCENE, sceneName, key);
    }

    public static string Format(int bank, string category, string key, params object[] args)
    {
        return string.Format(Get(bank, category, key), args);
    }

    /// <summary>
    /// Each {name} of args is replaced by its value; a placeholder with no key stays as written.
    /// </summary>
    public static string Format(int bank, string category, string key, Dictionary<string, string> args)
    {
        string value;
        return Regex.Replace(Get(bank, category, key), @"\{(\w+)\}", m => args.TryGetValue(m.Groups[1].Value, out value) ? value : m.Value);
    }

    public static string Format(string category, string key, params object[] args)
    {
        return Format(BANK_DEFAULT, category, key, args);
    }

    public static string FormatCore(string category, string key, params object[] args)
    {
        return Format(BANK_CORE, category, key, args);
    }

    public static string FormatUI(string key, params object[] args)
    {
        return Format(BANK_UI, DEFAULT_CATEGORY, key, args);
    }

    public static string FormatScene(string key, params object[] args)
    {
        return Format(BANK_SCENE, sceneName, key, args);
    }

    /// <summary>
    /// Turns the written escape "\n" into a line break, so the text prints on several lines.
    /// </summary>
    public static string RichTextTransHyper(string text)
    {
        if (text == null)
            return null;
        return text.Replace("\\n", "\n");
    }

    static readonly Regex selfRef = new Regex(@"\{(\w+)\.(\w+)\.([^{}]+)\}");

    /// <summary>
    /// Replaces each reference {Bank.Category.Key} to another entry (Bank by name, e.g. {Core.Unit.Fighter})
    /// with that entry's text. Anything else in braces, such as {0}, stays.
    /// </summary>
    public static string SelfRefTrans(string text)
    {
        if (text == null)
            return null;
        return selfRef.Replace(text, m =>
        {
            int bank = bankNames.IndexOf(m.Groups[1].Value);
            string found;
            if (bank >= 0 && _TryGet(bank, m.Groups[2].Value, m.Groups[3].Value, out found))
                return found;
            return m.Value;
        });
    }
}
