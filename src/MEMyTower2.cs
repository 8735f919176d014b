/*
 * Places two friendly towers per chosen channel and wins after the player holds out for 180
 * seconds. _CreateTower builds the pair at y -1000 and -400, registers each tower AI with side 0's
 * list for that channel and records both units in towerList. OnUpdate runs the countdown and
 * updates the quest text. QuestCompleteTest counts towers still alive, which can reach 6 when
 * every channel is used.
 */
using System.Collections.Generic;
using UnityEngine;

//己方塔，挂2级
class MEMyTower2 : MissionEvent
{

    SimpleUnitBase SimpleUnitBase;
    private bool onAllChl;
    private string towerName;
    private float timer = 180f;

    List<Unit> towerList = new List<Unit>();

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramA = paramStr.Split(',');

        towerName = paramA[1];
        onAllChl = paramA[2] == "yes";

       
        // Both branches pass 1 as the faction, matching the value the single-tower event passes.
        if (onAllChl)
        {
            _CreateTower(0, 1);
            _CreateTower(1, 1);
            _CreateTower(2, 1);

        }
        else
        {
            _CreateTower(1, 1);
        }
    }

    private void _CreateTower(int chl, int faction)
    {
        SimpleUnit simpleUnit = UnitManager.CreateSimpleUnit(true, towerName, VSWorldData.fleet.baseInfo.level, VSWorldData.fleet.baseInfo.star, faction);
        // This is the rear tower of the pair; the second one stands closer, at y -400.
        simpleUnit.transform.position = new Vector3(VSConst.battleVSmoveChannelPosX[chl], -1000, 0);
        simpleUnit.transform.up = Vector3.up;
        VSUnitAI_Tower towerAI = simpleUnit.gameObject.AddComponent<VSUnitAI_Tower>();
        towerAI.Init(0, chl);
        towerAI.isEntered = false;
        simpleUnit.Valid();

        VS2BattleMain.instance.chlUnits[0][chl].AddLast(towerAI);
        towerList.Add(simpleUnit);


        SimpleUnit simpleUnit2 = UnitManager.CreateSimpleUnit(true, towerName, VSWorldData.fleet.baseInfo.level, VSWorldData.fleet.baseInfo.star, faction);
        simpleUnit2.transform.position = new Vector3(VSConst.battleVSmoveChannelPosX[chl], -400, 0);
        simpleUnit2.transform.up = Vector3.up;
        VSUnitAI_Tower towerAI2 = simpleUnit2.gameObject.AddComponent<VSUnitAI_Tower>();
        towerAI2.Init(0, chl);
        towerAI2.isEntered = false;
        simpleUnit2.Valid();

        VS2BattleMain.instance.chlUnits[0][chl].AddLast(towerAI2);
        towerList.Add(simpleUnit2);
    }

    public override void OnUpdate()
    {
        timer -= UnityEngine.Time.deltaTime;
        VS2BattleMain.instance.eventTurretShieldUnlock = true;

        // Once the timer is below zero, GameWin is called every frame until the battle reports
        // stopped.
        if (timer < 0f && !VS2BattleMain.instance.isGameStop)
        {
            VS2BattleMain.instance.GameWin();
        }

        VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("EventHoldMinutes", (int)timer);
    }

    public override bool QuestCompleteTest(QuestType questType, int param)
    {
        if (questType == QuestType.TowerLive)
        {
            int tLive = 0;
            foreach (var simpleUnit in towerList)
            {
                // Null or dead towers are skipped. For example, param 4 with all channels in use
                // needs four of the six towers alive.
                if (simpleUnit != null && simpleUnit.isAlive)
                {
                    tLive++;
                }

            }

            return tLive >= param;
        }

        return false;
    }

}
