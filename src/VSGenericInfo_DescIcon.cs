/*
 * A Button that stores a description for the current source on each MC_Show broadcast and pops it
 * up in a fixed-width window when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class VSGenericInfo_DescIcon : VSGenericInfo_Clickable
{
    string infoStr;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void MC_Show(VSGenericSource source)
    {
        if (source.type == GenericType.BaseSkill)
        {
            // BaseSkill text comes from a SkillInfo built on the player fleet base's Part, using
            // the stored level-up value for this skill. All other sources use the localized unit
            // description.
            var si = new SkillInfo(
                source.skillName,
                VSGenericPlayerFleet.unitBase.GetComponent<Part>(),
                VSWorldData.driver.GetLevelUpAddForBaseSkill(source.genericName),
                0);

            infoStr = si.ToInfoText(true);
        }
        else
        {
            infoStr = CibaLocalization.GetCore("UnitDesc", source.unit.unitName);
        }
    }

    public void OnClick()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        CibaPopupFixWidthWindow.ShowMsg(infoStr, transform.position);
    }
}
