/*
 * Fills in and shows the win panel of a battle. Init stores the mission, writes the title and the
 * three quest lines while the panel is briefly active, then hides it again. Show later turns it
 * back on, gives the stored mission to the reward panel, and colours each quest line and star by
 * completion. OnClickReturn loads the endless screen or the world map, following the same mode
 * flag that chose the title.
 */
using UnityEngine;
using UnityEngine.UI;

public class VS2BattleWinUI : MonoBehaviour {

    public Sprite spriteStarOn;
    public Sprite spriteStarOff;

    public Text textMission;
    public VS2BattleRewardUI panelReward;

    private int _missionId;

    public void Init(int missionId) {
        _missionId = missionId;

        // setup text
        gameObject.SetActive(true);
        if (VSSetting.isEndlessMode) {
            textMission.text = CibaLocalization.GetUI("Endless") + " " + CibaLocalization.FormatUI("LevelId", VSWorldData.endless.levelId);
        }
        else {
            if (_missionId == 0)
                textMission.text = string.Empty;
            else {
                // Ten missions per chapter: missionId 23 gives "3 - 3" and missionId 10 gives "1 -
                // 10".
                string lastText = string.Format("{0} - {1}", (missionId - 1) / 10 + 1, (missionId - 1) % 10 + 1);
                if (VSSetting.isHard)
                    textMission.text = CibaLocalization.GetUI("Hard") + " " + lastText;
                else
                    textMission.text = lastText;
            }
        }
        VSMissionData.Mission missionData = VSMissionDefine.missionData.Get(missionId);
        string prefix = "BattleWinUI/Panel/";
        GameObject.Find(prefix + "QuestPanel/WinText1").GetComponent<Text>().text = CibaLocalization.Format("QuestType", missionData.quest.quest1.ToString(), missionData.quest.questParam1);
        GameObject.Find(prefix + "QuestPanel/WinText2").GetComponent<Text>().text = CibaLocalization.Format("QuestType", missionData.quest.quest2.ToString(), missionData.quest.questParam2);
        GameObject.Find(prefix + "QuestPanel/WinText3").GetComponent<Text>().text = CibaLocalization.Format("QuestType", missionData.quest.quest3.ToString(), missionData.quest.questParam3);

        gameObject.SetActive(false);
    }

    public void Show(bool[] questComplete, bool[] curStar) {
        gameObject.SetActive(true);

        // setup reward data and show
        panelReward.ShowAndGetReward(_missionId, false);

        string prefix = "BattleWinUI/Panel/";
        for (int i = 0; i < 3; ++i) {
            // Quest 0 never gets the extra text. A later quest gets it only when it is done now
            // and curStar[i] is false, and the text is added after what Init wrote.
            if (questComplete[i] && (i != 0) && !curStar[i])
                GameObject.Find(prefix + "QuestPanel/WinText" + (i + 1)).GetComponent<Text>().text += CibaLocalization.GetUI("PassMoneyStarAdd");

            GameObject.Find(prefix + "QuestPanel/WinText" + (i + 1)).GetComponent<Text>().color = questComplete[i] ? Color.green : Color.grey;
            GameObject.Find(prefix + "QuestPanel/WinText" + (i + 1) + "/Star" + (i + 1)).GetComponent<Image>().sprite = questComplete[i] ? spriteStarOn : spriteStarOff;
        }
    }

    // button behavior
    public void OnClickReturn() {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        if (VSSetting.isEndlessMode)
            VSLoadingPanel.Load("VSEndless");
        else
            VSLoadingPanel.Load("VSWorldMap");
    }
}
