/*
 * Mission event that places fixed enemy towers of a unit type named in the event parameters, then
 * reports how many have been destroyed. OnStart parses the comma-separated parameters and calls
 * _CreateTower for channels 0, 1 and 2, or only for channel 1. Each call puts three towers in its
 * channel, at heights 1000, 550 and 100. Every tower goes into towerList, which QuestCompleteTest
 * later counts.
 */
using System;
using System.Collections.Generic;


using UnityEngine;

class METower3 : MissionEvent
{
    private bool onAllChl;
    private string towerName;
    private List<Unit> towerList = new List<Unit>();

    public METower3()
    {
        
    }

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        // Field 0 is not read here. Field 1 is the unit name. Field 2 turns on placement in all
        // channels only when it is exactly "yes".
        string[] paramArr = paramStr.Split(',');
        //记录怪物单位名
        towerName = paramArr[1];
        onAllChl = paramArr[2] == "yes";

        if (onAllChl)
        {
            _CreateTower(0, mission);
            _CreateTower(1, mission);
            _CreateTower(2, mission);
        }
        else
        {
            _CreateTower(1, mission);
        }
    }

    /// <summary>
    /// All three towers share the channel's X position and are flipped to face down. Each gets a
    /// tower AI initialized with 1 and the channel, and is appended to chlUnits[1][chl] in the
    /// battle, so one call adds three towers.
    /// </summary>
    void _CreateTower(int chl, VSMissionData.Mission mission)
    {
        //第一走廊
        SimpleUnit tower1 = UnitManager.CreateSimpleUnit(false, towerName, mission.level, mission.star, mission.faction);
        float posX1 = VSConst.battleVSmoveChannelPosX[chl];
        tower1.transform.position = new Vector3(posX1, 1000f, 0);
        tower1.transform.up = -Vector3.up;
        VSUnitAI_Tower ai1 = tower1.gameObject.AddComponent<VSUnitAI_Tower>();
        ai1.Init(1, chl);
        ai1.isEntered = false;
        tower1.Valid();
        VS2BattleMain.instance.chlUnits[1][chl].AddLast(ai1);
        towerList.Add(tower1);

        //第二走廊
        SimpleUnit tower2 = UnitManager.CreateSimpleUnit(false, towerName, mission.level, mission.star, mission.faction);
        float posX2 = VSConst.battleVSmoveChannelPosX[chl];
        tower2.transform.position = new Vector3(posX2, 550f, 0);
        tower2.transform.up = -Vector3.up;
        VSUnitAI_Tower ai2 = tower2.gameObject.AddComponent<VSUnitAI_Tower>();
        ai2.Init(1, chl);
        ai2.isEntered = false;
        tower2.Valid();
        VS2BattleMain.instance.chlUnits[1][chl].AddLast(ai2);
        towerList.Add(tower2);

        //第三走廊
        SimpleUnit tower3 = UnitManager.CreateSimpleUnit(false, towerName, mission.level, mission.star, mission.faction);
        float posX3 = VSConst.battleVSmoveChannelPosX[chl];
        tower3.transform.position = new Vector3(posX3, 100f, 0);
        tower3.transform.up = -Vector3.up;
        VSUnitAI_Tower ai3 = tower3.gameObject.AddComponent<VSUnitAI_Tower>();
        ai3.Init(1, chl);
        ai3.isEntered = false;
        tower3.Valid();
        VS2BattleMain.instance.chlUnits[1][chl].AddLast(ai3);
        towerList.Add(tower3);
    }

    public override void OnUpdate()
    {
    }

    public override bool QuestCompleteTest(QuestType questType, int param)
    {
        if (questType == QuestType.EnemyTowerKill)
        {
            int killed = 0;
            foreach (var unit in towerList)
            {
                // A tower counts as killed when its list entry is null or no longer valid.
                if (unit == null || !unit.isValid)
                {
                    killed++;
                }
            }
            // Example: with nine towers, three of them invalid, and param 3, this returns true.
            // Any quest type other than EnemyTowerKill returns false.
            return killed >= param;
        }
        return false;
    }
}
