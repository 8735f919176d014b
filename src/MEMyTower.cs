/*
 * Places friendly towers at the start of the battle and wins if the player holds out for 180
 * seconds. OnStart builds either one tower in the middle channel or one per channel through
 * _CreateTower. _CreateTower sets up each unit and registers its tower AI with side 0's list for
 * that channel. OnUpdate counts down the timer, and QuestCompleteTest counts the surviving towers.
 */
using System.Collections.Generic;
using UnityEngine;

//己方塔
class MEMyTower : MissionEvent
{
    private bool onAllChl;
    private string towerName;
    private float timer = 180f;

    List<Unit> towerList = new List<Unit>();

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramA = paramStr.Split(',');

        towerName = paramA[1];
        onAllChl = paramA[2] == "yes";

        if (onAllChl)
        {
            towerList.Add(_CreateTower(0));
            towerList.Add(_CreateTower(1));
            towerList.Add(_CreateTower(2));
        }
        else
        {
            towerList.Add(_CreateTower(1));
        }
    }

    private Unit _CreateTower(int chl)
    {
        SimpleUnit simpleUnit = UnitManager.CreateSimpleUnit(true, towerName, VSWorldData.fleet.baseInfo.level, VSWorldData.fleet.baseInfo.star, 1);
        // Placed on the channel's x at y -500 and facing up, with level and star taken from the
        // player's fleet base.
        simpleUnit.transform.position = new Vector3(VSConst.battleVSmoveChannelPosX[chl], -500, 0);
        simpleUnit.transform.up = Vector3.up;
        VSUnitAI_Tower towerAI = simpleUnit.gameObject.AddComponent<VSUnitAI_Tower>();
        towerAI.Init(0, chl);
        towerAI.isEntered = false;
        simpleUnit.Valid();

        // Adds the AI to the list for side 0 and this channel, the same pair of values passed to
        // Init.
        VS2BattleMain.instance.chlUnits[0][chl].AddLast(towerAI);

        return simpleUnit;
    }

    public override void OnUpdate()
    {
        VS2BattleMain.instance.eventTurretShieldUnlock = true;
        // Counts down by frame time; the win fires once the timer drops below zero.
        timer -= UnityEngine.Time.deltaTime;

        if (timer < 0f && !VS2BattleMain.instance.isGameStop)
        {
            VS2BattleMain.instance.GameWin();
        }

        // Shows the remaining time truncated to whole seconds.
        VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("EventHoldMinutes", (int)timer);
    }

    public override bool QuestCompleteTest(QuestType questType, int param)
    {
        if (questType == QuestType.TowerLive)
        {
            int tLive = 0;
            foreach (var simpleUnit in towerList)
            {
                // Destroyed or dead towers are not counted. With all channels in use the count can
                // reach 3.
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
