/*
 * Places two enemy towers per chosen channel and reports how many have been destroyed.
 * _CreateTower builds a pair at y 900 and 200 from the mission's level, star and faction,
 * registers both tower AIs with side 1's list for that channel and records both units in
 * towerList. QuestCompleteTest counts destroyed towers for the enemy-tower-kill quest; with every
 * channel used there are six towers.
 */
using System.Collections.Generic;
using UnityEngine;

//敌方塔
class METower2 : MissionEvent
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
            _CreateTower(0, mission);
            _CreateTower(1, mission);
            _CreateTower(2, mission);
        }
        else
        {
            _CreateTower(1, mission);
        }
    }

    private void _CreateTower(int chl, VSMissionData.Mission mission)
    {
        SimpleUnit simpleUnit = UnitManager.CreateSimpleUnit(false, towerName, mission.level, mission.star, mission.faction);
        // This is the rear tower of the pair, facing down toward the player's side.
        simpleUnit.transform.position = new Vector3(VSConst.battleVSmoveChannelPosX[chl], 900, 0);
        simpleUnit.transform.up = -Vector3.up;
        VSUnitAI_Tower towerAI = simpleUnit.gameObject.AddComponent<VSUnitAI_Tower>();
        towerAI.Init(1, chl);
        towerAI.isEntered = false;
        simpleUnit.Valid();

        VS2BattleMain.instance.chlUnits[1][chl].AddLast(towerAI);
        towerList.Add(simpleUnit);

        SimpleUnit simpleUnit2 = UnitManager.CreateSimpleUnit(false, towerName, mission.level, mission.star, mission.faction);
        simpleUnit2.transform.position = new Vector3(VSConst.battleVSmoveChannelPosX[chl], 200, 0);
        simpleUnit2.transform.up = -Vector3.up;
        VSUnitAI_Tower towerAI2 = simpleUnit2.gameObject.AddComponent<VSUnitAI_Tower>();
        towerAI2.Init(1, chl);
        towerAI2.isEntered = false;
        simpleUnit2.Valid();

        VS2BattleMain.instance.chlUnits[1][chl].AddLast(towerAI2);
        towerList.Add(simpleUnit2);
    }

    public override void OnUpdate() { }

    public override bool QuestCompleteTest(QuestType questType, int param)
    {
        if (questType == QuestType.EnemyTowerKill)
        {
            int tDead = 0;
            foreach (var simpleUnit in towerList)
            {
                // Null or invalid counts as destroyed. For example, param 2 with one channel means
                // both towers of the pair are gone.
                if (simpleUnit == null || ! simpleUnit.isValid)
                {
                    tDead++;
                }

            }

            return tDead >= param;
        }

        return false;
    }

}
