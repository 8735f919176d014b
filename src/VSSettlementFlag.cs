/*
 * Shows the localized settlement text in a popup at the tap point when the flag is tapped. A
 * release is dropped when clickTimer is above 0.5 s or when the pointer moved more than 3 pixels.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class VSSettlementFlag : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    bool clickStart;
    float clickTimer;
    int _missionId;
    bool _isHardMode;
    
	public void OnPointerDown(PointerEventData data)
    {
        clickStart = true;
        clickTimer = 0;
    }

    public void OnPointerUp(PointerEventData data)
    {
        string levelName = transform.parent.name;
        if (clickTimer > 0.5f)
        {
            return;
        }

        // The squared distance is compared with 9, which is 3 pixels, much stricter than the 12
        // pixels used by mission icons.
        if ((data.position - data.pressPosition).sqrMagnitude > 3 * 3)
        {
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);

        CibaPopupTextWindow.ShowMsg(CibaLocalization.GetScene("Settlement"), data.position);      
    }
}
