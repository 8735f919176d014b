/*
 * Action panel for the selected skill. For player 0 it shows an unlock button costing 6000 when
 * the fleet lacks the skill, toggles between the in-use marker and the drag tips, and shows the
 * fleet level. For the other side all three are hidden. A successful unlock spends money, adds the
 * skill at level 1, broadcasts onSkillChange so every panel redraws, and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSSkillOperPanel : MonoBehaviour
{
    public Button buttonUnlock;
    public CibaTextLocalize textUnlockCost;
    public GameObject panelInUse;
    public GameObject panelDragTips;
    public Text textLevel;

    string curSkillName = string.Empty;

    public void Init()
    {
        VSFleetUIEvent.onSkillChange += OnSkillChange;
        buttonUnlock.onClick.AddListener(OnClickButtonUnlock);
    }

    void OnDestroy()
    {
        VSFleetUIEvent.onSkillChange -= OnSkillChange;
    }

    public void OnSkillChange(string name)
    {
        curSkillName = name;
        if (VSFleetUIEvent.curIsPlayer0)
        {
            if (!VSWorldData.fleet.HasSkill(name))
            {
                buttonUnlock.gameObject.SetActive(true);
                // The cost shown here must be kept equal to the amount charged in
                // OnClickButtonUnlock.
                textUnlockCost.Refresh(6000.ToString());
            }
            else
            {
                buttonUnlock.gameObject.SetActive(false);
            }

            if (VSWorldData.fleet.skillInUse == curSkillName)
            {
                panelInUse.SetActive(true);
                panelDragTips.SetActive(false);
            }
            else
            {
                panelInUse.SetActive(false);
                panelDragTips.SetActive(true);
            }

            textLevel.text = "Lv." + VSWorldData.fleet.baseInfo.level;
        }
        else
        {
            panelInUse.SetActive(false);
            panelDragTips.SetActive(false);
            buttonUnlock.gameObject.SetActive(false);
        }
    }

    void OnClickButtonUnlock()
    {
        // Ownership is checked again before charging. If money is short, only an error sound and a
        // message are produced.
        if (!VSWorldData.fleet.HasSkill(curSkillName))
        {
            int cost = 6000;
            if (VSWorldData.info.CostMoney(cost))
            {
                VSAudioPlayer.PlayOneShot(VSAudio.UIUnlock, 1f);
                VSWorldData.fleet.skillInfos.Add(new VSPlayerUnitInfo(curSkillName, 1, 0));
                // Re-broadcasting the same skill hides this unlock button and lets the other
                // listeners, including the drag button, redraw.
                VSFleetUIEvent.onSkillChange.Invoke(curSkillName);
                VSWorldData.SaveAll();
            }
            else
            {
                VSAudioPlayer.PlayOneShot(VSAudio.UIError, 1f);
                CibaPopupTextWindow.ShowMsgWithKey("NoEnoughMoney");
            }
        }
    }
}
