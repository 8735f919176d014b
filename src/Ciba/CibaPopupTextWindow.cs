using UnityEngine;

/// <summary>
/// A popup sized to its text (prefab GUI/Popup/CibaPopupTextWindow).
/// </summary>
public static class CibaPopupTextWindow
{
    const string NAME = "CibaPopupTextWindow";

    public static void ShowMsg(string text, Vector2 pos)
    {
        CibaPopupWindowHelper.Show(NAME, text, pos);
    }

    /// <summary>
    /// The UI text of the key.
    /// </summary>
    public static void ShowMsgWithKey(string key, Vector2 pos)
    {
        ShowMsg(CibaLocalization.GetUI(key), pos);
    }

    /// <summary>
    /// The UI text of the key, in the middle of the screen.
    /// </summary>
    public static void ShowMsgWithKey(string key)
    {
        ShowMsgWithKey(key, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
    }
}
