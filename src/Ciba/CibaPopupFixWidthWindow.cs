using UnityEngine;

/// <summary>
/// A popup of fixed width whose text wraps (prefab GUI/Popup/CibaPopupFixWidthWindow).
/// </summary>
public static class CibaPopupFixWidthWindow
{
    public static void ShowMsg(string text, Vector2 pos)
    {
        CibaPopupWindowHelper.Show("CibaPopupFixWidthWindow", text, pos);
    }
}
