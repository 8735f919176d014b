/*
 * Initialises the three base panels with player 0's and enemy 1's bases, then broadcasts the saved
 * base name so each panel fills in its first display.
 */
using UnityEngine;

public class VSBaseSelectUI : MonoBehaviour 
{
    public VSBaseInfoPanel panelBaseInfo;
    public VSBaseShowPanel panelBaseShow;
    public VSBaseOperPanel panelBaseOper;

    public void Init()
    {
        panelBaseInfo.Init(VSMissionPrepareMain.instance.player0base, VSMissionPrepareMain.instance.enemy1base);
        panelBaseShow.Init();
        panelBaseOper.Init(VSMissionPrepareMain.instance.player0base, VSMissionPrepareMain.instance.enemy1base);

        VSFleetUIEvent.onBaseChange(VSWorldData.fleet.baseInfo.unitName);
    }
}
