using UnityEngine;

/// <summary>
/// A popup of fixed size (prefab GUI/Popup/CibaPopupFixWindow).
/// </summary>
public static class CibaPopupFixWindow
{
    public static void ShowMsg(string text, Vector2 pos)
    {
        CibaPopupWindowHelper.Show("CibaPopupFixWindow", text, pos);
    }
}
