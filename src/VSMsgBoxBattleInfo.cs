/*
 * Init fills the box from the mission table that VSMissionDefine.SetDiffcult chose and from the
 * star record of the current difficulty. The buttons then close it through CibaModalDialogManager
 * with Confirm or Cancel, and the caller acts on that result. Start is refused while fuel is below
 * the battle cost, but this code takes no fuel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle briefing box ("MessageBoxBattleInfo"): the mission's name, enemy level, base, turret,
/// skill and units, the three star quests and the reward. Mode 0 is the view from the fleet screen
/// (close only); mode 1 a campaign mission and mode 2 the pirate mission on the map, which start
/// with Confirm when there is fuel for the battle, or close with Cancel.
/// </summary>
public class VSMsgBoxBattleInfo : MonoBehaviour
{
    public Text textTitle;
    public Text textLevel;
    public Text textEnemy;
    public Text[] textQuests;
    public Text textReward;
    public Button buttonStart;
    public Button buttonCancel;

    int _missionId;
    int _mode;

    /// <summary>
    /// Listeners are added once per instance, so Init can run again on the same box without
    /// doubling the click handlers.
    /// </summary>
    void Awake()
    {
        if (buttonStart != null) buttonStart.onClick.AddListener(OnClickStart);
        if (buttonCancel != null) buttonCancel.onClick.AddListener(OnClickCancel);
    }

    public void Init(int missionId, int mode)
    {
        _missionId = missionId;
        _mode = mode;

        VSMissionData.Mission mission = VSMissionDefine.missionData.Get(missionId);

        // Mission 0 is the pirate or endless battle, so it gets no chapter number in its title.
        if (mode == 2 || missionId == 0)
        {
            textTitle.text = CibaLocalization.GetScene(VSSetting.isEndlessMode ? "Endless" : "Pirate");
        }
        else
        {
            // The id splits into chapter and stage, ten stages per chapter: id 23 gives (22/10)+1
            // = 3 and (22%10)+1 = 3, shown as 3-3.
            textTitle.text = string.Format("{0}{1}-{2} {3}", CibaLocalization.GetScene("Mission"),
                ((missionId - 1) / 10) + 1, ((missionId - 1) % 10) + 1, CibaLocalization.GetScene("M" + missionId));
        }

        // With no mission entry, the level, enemy and quest texts keep whatever they showed
        // before.
        if (mission != null)
        {
            textLevel.text = "Lv." + mission.level;

            string enemy = CibaLocalization.GetCore("Unit", mission.baseInfo.unitName);
            if (mission.turret != string.Empty)
            {
                enemy += "\n" + CibaLocalization.GetCore("Unit", mission.turret);
            }
            if (mission.skill != string.Empty)
            {
                enemy += "\n" + CibaLocalization.GetCore("Skill", mission.skill);
            }
            foreach (VSPlayerUnitInfo unit in mission.units)
            {
                enemy += "\n" + CibaLocalization.GetCore("Unit", unit.name);
            }
            textEnemy.text = enemy;

            QuestType[] quests = { mission.quest.quest1, mission.quest.quest2, mission.quest.quest3 };
            int[] questParams = { mission.quest.questParam1, mission.quest.questParam2, mission.quest.questParam3 };
            // Mission 0 has no pass record, so all three of its quests show as unearned; other
            // missions read the stars of the current difficulty.
            bool[] stars = missionId == 0 ? new bool[3] : VSWorldData.missionPass.GetStarBool(missionId);
            for (int i = 0; i < textQuests.Length && i < 3; ++i)
            {
                textQuests[i].text = CibaLocalization.Format(0, "QuestType", quests[i].ToString(), questParams[i].ToString());
                textQuests[i].color = stars[i] ? Color.yellow : Color.white;
            }
        }

        int reward;
        // Endless mode wins over the mission id, and a pirate mission missing from the table is
        // priced as level 1.
        if (VSSetting.isEndlessMode)
        {
            reward = VSConst.GetEndlessRewardBase();
        }
        else if (missionId == 0)
        {
            reward = VSConst.GetPirateRewardBase(mission != null ? mission.level : 1, VSSetting.IsHard());
        }
        else
        {
            reward = VSConst.GetMisssionRewardBase(missionId, VSSetting.IsHard());
        }
        textReward.text = reward.ToString();

        if (buttonStart != null)
        {
            // Mode 0 hides Start, and OnClickStart also ignores mode 0, so a direct call cannot
            // start a battle either.
            buttonStart.gameObject.SetActive(mode != 0);
        }
    }

    public void OnClickStart()
    {
        if (_mode == 0) return;
        if (VSWorldData.info.fuel < VSConst.battleFuelCost)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("NoEnoughFuel");
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        CibaModalDialogManager.Exit(ModalDialogExitCode.Confirm);
    }

    public void OnClickCancel()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        // Cancel is sent in every mode, including the view-only mode 0.
        CibaModalDialogManager.Exit(ModalDialogExitCode.Cancel);
    }
}
