/*
 * Each time this panel is activated, it rebuilds the world map for the current difficulty, moves
 * the camera to the start and shows a title naming the mode entered. The overlay stays opaque for
 * 0.5 s, fades out over 1 s and then deactivates itself, so the next activation replays the whole
 * sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSWorldMapPanelSwitchHardMode : MonoBehaviour {

    public Text textTitle;

    void OnEnable()
    {
        GetComponent<CanvasGroup>().alpha = 1;
        iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", 1f, "delay", 0.5f, 
                                               "onupdate", "_OnUpdate", "oncomplete", "_OnComplete"));

        VSMissionDefine.SetDiffcult();
        VSWorldMapCamera.instance.MoveToStart();
        VSWorldMapMain.instance.playerUnitHelper.Reset();
        VSWorldMapMain.instance.Reload();
        if (VSSetting.IsHard())
        {
            textTitle.text = CibaLocalization.GetUI("EnterHardMode");
        }
        else
        {
            textTitle.text = CibaLocalization.GetUI("EnterNormalMode");
        }
    }

    void _OnUpdate(float value)
    {
        GetComponent<CanvasGroup>().alpha = value;
    }

    void _OnComplete()
    {
        gameObject.SetActive(false);
    }
}
