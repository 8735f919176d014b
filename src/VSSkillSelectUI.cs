/*
 * Initializes the three skill panels first, so that their handlers are subscribed, and then
 * broadcasts the fleet's skill in use so that all of them draw it.
 */
using UnityEngine;

public class VSSkillSelectUI : MonoBehaviour
{
    public VSSkillInfoPanel panelSkillInfo;
    public VSSkillShowPanel panelSkillShow;
    public VSSkillOperPanel panelSkillOper;

    public void Init()
    {
        panelSkillInfo.Init();
        panelSkillOper.Init();
        panelSkillShow.Init();

        VSFleetUIEvent.onSkillChange.Invoke(VSWorldData.fleet.skillInUse);
    }
}
