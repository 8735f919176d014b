using UnityEngine;

/// <summary>
/// Per-language fonts. The headless run draws no text, so the language keeps the texts' own font; Init only
/// reports which language the texts use.
/// </summary>
public static class CibaFontLocalizeMgr
{
    public static void Init()
    {
        Debug.Log("CibaFontLocalizeMgr: texts use language " + CibaLocalization.langDirName);
    }
}
