/*
 * Drives the level-up and star-up buttons for the player's base. Each onBaseChange broadcast
 * refreshes button visibility, enabled state and cost text for the named unit. A click spends
 * money, raises the saved base record, and levels or stars up unit0 and every player-0 turret
 * alike, with a Recalc after each. It then rebroadcasts onBaseChange so all listening panels
 * refresh, and saves the world data last.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSBaseOperPanel : MonoBehaviour 
{
    public Button buttonLevelUp;
    public Button buttonStarUp;
    public Text textLevelUpCost;
    public Text textStarUpCost;
    public Text textLevel;

    Unit unit0;
    Unit unit1;

    /// <summary>
    /// Click listeners are added here, so calling Init twice would attach each handler twice.
    /// </summary>
    public void Init(Unit baseUnit0, Unit baseUnit1)
    {
        unit0 = baseUnit0;
        unit1 = baseUnit1;

        VSFleetUIEvent.onBaseChange += OnBaseChange;

        // 添加监听
        buttonLevelUp.onClick.AddListener(OnClickButtonLevelUp);
        buttonStarUp.onClick.AddListener(OnClickButtonStarUp);
    }

    void OnDestroy()
    {
        VSFleetUIEvent.onBaseChange -= OnBaseChange;
    }

    public void OnBaseChange(string name)
    {
        Unit unit = unit0.unitName == name ? unit0 : unit1;

        if (VSFleetUIEvent.curIsPlayer0)
        {
            buttonLevelUp.gameObject.SetActive(true);
            buttonStarUp.gameObject.SetActive(true);

            // Level 30 is the cap. At 29 the button stays live and shows the cost for level 29; at
            // 30 it is disabled and the cost text cleared.
            if (unit.level < 30)
            {
                buttonLevelUp.interactable = true;
                textLevelUpCost.text = CibaLocalization.FormatScene("LevelUpCast", VSConst.GetBaseLevelUpMoneyCost(unit.level));
            }
            else
            {
                buttonLevelUp.interactable = false;
                textLevelUpCost.text = string.Empty;
            }

            // The star is read from the Part on the unit's mainFrame and capped at 5, in the same
            // way as the level.
            if (unit.mainFrame.GetComponent<Part>().star < 5)
            {
                buttonStarUp.interactable = true;
                textStarUpCost.text = CibaLocalization.FormatScene("StarUpCast", VSConst.GetBaseStarUpTechCost(unit.mainFrame.GetComponent<Part>().star));
            }
            else
            {
                buttonStarUp.interactable = false;
                textStarUpCost.text = string.Empty;
            }

            textLevel.text = "Lv." + unit.level;
        }
        else
        {
            buttonLevelUp.gameObject.SetActive(false);  
            buttonStarUp.gameObject.SetActive(false);
            textLevelUpCost.text = string.Empty;
            textStarUpCost.text = string.Empty;
        }
    }

    void OnClickButtonLevelUp()
    {
        if (VSFleetUIEvent.curIsPlayer0 == false)
            return;

        // The cap is checked against the saved base record, while the cost is taken from unit0's
        // current level.
        if (VSWorldData.fleet.baseInfo.level >= 30)
            return;

        var cost = VSConst.GetBaseLevelUpMoneyCost(unit0.level);
        // Nothing is raised unless CostMoney returns true; otherwise only the error sound and
        // popup run.
        if (VSWorldData.info.CostMoney(cost) == true)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UILevelUp, 1);

            // 执行
            ++VSWorldData.fleet.baseInfo.level;
            // Each base level also grants one tech point.
            ++VSWorldData.tech.techPointLeft;
            unit0.GetComponent<Part>().LevelUp(1);
            unit0.Recalc();

            // Every player-0 turret gains the same single level as the base, each followed by
            // Recalc.
            for (int i = 0; i < VSMissionPrepareMain.instance.player0Turrets.Count; ++i)
            {
                VSMissionPrepareMain.instance.player0Turrets[i].GetComponent<Part>().LevelUp(1);
                VSMissionPrepareMain.instance.player0Turrets[i].Recalc();
            }

            // 通知改变
            VSFleetUIEvent.onBaseChange(unit0.unitName);
            VSWorldData.SaveAll();
        }
        else
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError, 1);
            CibaPopupTextWindow.ShowMsgWithKey("NoEnoughMoney");
        }

    }

    void OnClickButtonStarUp()
    {
        if (VSFleetUIEvent.curIsPlayer0 == false)
            return;

        if (VSWorldData.fleet.baseInfo.star >= 5)
            return;

        if (VSWorldData.info.CostMoney(VSConst.GetBaseStarUpMoneyCost(VSWorldData.fleet.baseInfo.star)) == true)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UILevelUp, 1);

            ++VSWorldData.fleet.baseInfo.star;
            unit0.GetComponent<Part>().StarUp(1);
            unit0.Recalc();

            // Turrets take their star from the base, as they take their level.
            for (int i = 0; i < VSMissionPrepareMain.instance.player0Turrets.Count; ++i)
            {
                VSMissionPrepareMain.instance.player0Turrets[i].GetComponent<Part>().StarUp(1);
                VSMissionPrepareMain.instance.player0Turrets[i].Recalc();
            }

            VSFleetUIEvent.onBaseChange(unit0.unitName);
            VSWorldData.SaveAll();
        }
        else
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError, 1);
            CibaPopupTextWindow.ShowMsgWithKey("NoEnoughMoney");
        }
    }
}
