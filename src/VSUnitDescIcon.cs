using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description icon of a unit: a click pops up the unit's localized description.
/// </summary>
public class VSUnitDescIcon : MonoBehaviour
{
    string infoStr = string.Empty;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void Show(Unit unit)
    {
        infoStr = CibaLocalization.GetCore("UnitDesc", unit.unitName);
    }

    public void OnClick()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        CibaPopupFixWidthWindow.ShowMsg(infoStr, transform.position);
    }
}
