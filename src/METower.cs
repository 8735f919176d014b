/*
 * Places enemy towers for the mission and reports how many have been destroyed. OnStart creates
 * one tower in the middle channel or one per channel. _CreateTower builds each tower from the
 * mission's level, star and faction and registers its tower AI with side 1's list for that
 * channel. QuestCompleteTest answers the enemy-tower-kill quest from towerList.
 */
using System.Collections.Generic;
using UnityEngine;

//敌方塔
class METower : MissionEvent
{
    private bool onAllChl;
    private string towerName;

    List<Unit> towerList = new List<Unit>();

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramA = paramStr.Split(',');

        towerName = paramA[1];
        onAllChl = paramA[2] == "yes";

        if(onAllChl)
        {
            towerList.Add( _CreateTower(0, mission) );
            towerList.Add(_CreateTower(1, mission));
            towerList.Add(_CreateTower(2, mission));
        }
        else
        {
            towerList.Add( _CreateTower(1, mission));
        }
    }
    
    private Unit _CreateTower(int chl, VSMissionData.Mission mission)
    {
        SimpleUnit simpleUnit = UnitManager.CreateSimpleUnit(false, towerName, mission.level, mission.star, mission.faction);
        // Stands at y 400 facing down, the opposite direction to the friendly towers.
        simpleUnit.transform.position = new Vector3(VSConst.battleVSmoveChannelPosX[chl], 400, 0);
        simpleUnit.transform.up = -Vector3.up;
        VSUnitAI_Tower towerAI = simpleUnit.gameObject.AddComponent<VSUnitAI_Tower>();
        towerAI.Init(1, chl);
        towerAI.isEntered = false;
        simpleUnit.Valid();

        VS2BattleMain.instance.chlUnits[1][chl].AddLast(towerAI);

        return simpleUnit;
    }

    public override void OnUpdate() { }

    public override bool QuestCompleteTest(QuestType questType, int param)
    {
        if (questType == QuestType.EnemyTowerKill)
        {
            int tDead = 0;
            foreach(var simpleUnit in towerList)
            {
                // A null entry or one no longer valid counts as destroyed. With a single tower,
                // any param above 1 cannot be met.
                if (simpleUnit == null || !simpleUnit.isValid)
                {
                    tDead++;
                }
                   
            }

            return tDead >= param;
        }

        return false;
    }
}
