/*
 * Button that pops up a skill's description at its own position. Show builds the text for player 0
 * from a SkillInfo on the fleet's base unit, including the driver's level-up bonus. For the other
 * side the text is left empty. Awake attaches the click handler that shows the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSSkillDescIcon : MonoBehaviour
{
    string infoStr;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void Show(string name)
    {
        if (VSFleetUIEvent.curIsPlayer0)
        {
            SkillInfo skillInfo = new SkillInfo(name, VSGenericPlayerFleet.unitBase.GetComponent<Part>(), VSWorldData.driver.GetLevelUpAddForBaseSkill(name), 0);
            infoStr = skillInfo.ToInfoText(true);
        }
        else
        {
            int missionId = VSSetting.missionSelect;
            VSMissionData.Mission mission = VSMissionDefine.missionData.Get(missionId);
            infoStr = string.Empty;
        }
    }

    public void OnClick()
    {
        CibaPopupFixWidthWindow.ShowMsg(infoStr, transform.position);
    }
}
