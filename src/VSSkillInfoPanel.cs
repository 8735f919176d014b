/*
 * Skill detail panel that redraws on each onSkillChange event. It shows the localized name, the
 * level (taken from the player fleet or from the selected mission's base), and the description
 * icon. It also shows the skill-point cost and cast type read from the skill's XML definition.
 * Init subscribes and OnDestroy unsubscribes, so Init must run before any event is to be shown.
 */
using System.Xml;

using UnityEngine;
using UnityEngine.UI;

public class VSSkillInfoPanel : MonoBehaviour
{
    public Text textName;
    public Text textLevel;
    public VSSkillDescIcon iconSkillDesc;
    public CibaTextLocalize textSkillPoint;
    public CibaTextLocalize textSkillCastType;

    public void Init()
    {
        VSFleetUIEvent.onSkillChange += OnSkillChange;
    }

    void OnDestroy()
    {
        VSFleetUIEvent.onSkillChange -= OnSkillChange;
    }

    public void OnSkillChange(string name)
    {
        textName.text = CibaLocalization.GetCore("Skill", name);
        if (VSFleetUIEvent.curIsPlayer0)
        {
            textLevel.text = "Lv." + VSWorldData.fleet.baseInfo.level.ToString();
        }
        else
        {
            int missionId = VSSetting.missionSelect;
            VSMissionData.Mission mission = VSMissionDefine.missionData.Get(missionId);
            textLevel.text = "Lv." + mission.baseInfo.level.ToString();
        }

        iconSkillDesc.Show(name);

        string skillFile;
        XmlElement nodeBase = null;
        XmlElement nodeParam = null;
        XmlElement nodeExtra1 = null;
        XmlElement nodeExtra2 = null;
        SkillDefine.GetSkillInfo(name, out nodeBase, out nodeParam, out nodeExtra1, out nodeExtra2, out skillFile);

        // When an attribute is missing, the cost falls back to 0 and the cast type to Click.
        int skillPoint = VSUtils.ReadAttrInt(nodeParam, "skillPoint", 0);
        textSkillPoint.Refresh(skillPoint.ToString());

        BaseSkill.CastType castType = VSUtils.ReadAttrEnum<BaseSkill.CastType>(nodeBase, "castType", BaseSkill.CastType.Click);
        textSkillCastType.Refresh(CibaLocalization.GetCore("SkillCastType", castType.ToString()));
    }
}
