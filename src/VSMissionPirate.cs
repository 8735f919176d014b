/*
 * Shows or hides a pirate mission marker and can play the pirate story dialog once. Reload runs
 * from Start. The marker stays only when the map's chosen sub-index equals showSub and, for a
 * positive conditionMission, that mission has at least one star. With conditionMission 0 or less,
 * the active state is left as it is.
 */
using UnityEngine;

public class VSMissionPirate : MonoBehaviour
{
    public int conditionMission;
    public int showSub;

    /// <summary>
    /// Because showMB is static, the dialog appears at most once across all pirate markers. It is
    /// skipped in hard mode and when a story dialog is already open.
    /// </summary>
    static bool showMB = false;

    public void Reload()
    {
        if(VSWorldMapMain.RandomMissionShowSub != showSub)
        {
            gameObject.SetActive(false);
            return;
        }
        if (conditionMission > 0)
        {
            if(VSWorldData.missionPass.GetStarCount(conditionMission) == 0)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
        }

        if (!showMB && !VSSetting.isHard)
        {
            VSDialogStage foundDialogStage = VSDialog.Find(VSDialogCondition.WorldMapPirateAppear);
            if (foundDialogStage != null && !CibaModalDialogManager.IsInShown("MessageBoxVSDialog"))
            {
                CibaModalDialog msbx = CibaModalDialogManager.Show("MessageBoxVSDialog");
                msbx.GetComponent<VSMsgBoxDialog>().Init(foundDialogStage, null);
                showMB = true;
            }
        }

    }

    // Use this for initialization
    void Start()
    {
        Reload();
    }
}
