/*
 * Escorts friendly merchants from left to right in waves of three, paying battle money for every
 * arrival and tracking losses. GenMerchant spawns each wave through _Build, and SetMerchant wires
 * OnMerchantArrive and OnMerchantDead into passCount and deadCount. Each frame, OnUpdate unlocks
 * the turret shield, checks the arrival count for the win and appends the counters to the quest
 * text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Mission event that escorts friendly merchants across the field; the mission is won once 15
/// arrive.
/// </summary>
class MEMyMerchant : MissionEvent
{
    private VSMissionData.Mission _mission;
    private float genPosY;

    private int deadCount;
    private int passCount;

    private int maxWave;
    private int curWave;

    protected float interval = 30f;
    protected float delay = 10;

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramA = paramStr.Split(',');

        _mission = mission;
        
        genPosY = float.Parse(paramA[1], System.Globalization.CultureInfo.InvariantCulture);
        interval = float.Parse(paramA[2], System.Globalization.CultureInfo.InvariantCulture);
        delay = float.Parse(paramA[3], System.Globalization.CultureInfo.InvariantCulture);
        maxWave = int.Parse(paramA[4]);

        VS2BattleMain.instance.StartCoroutine(GenMerchant());
    }

    public override void OnUpdate()
    {
        VS2BattleMain.instance.eventTurretShieldUnlock = true;

        // Unlike the enemy merchant event, the win depends on arrivals rather than kills.
        if (passCount >= 15 && !VS2BattleMain.instance.isGameStop)
        {
            VS2BattleMain.instance.GameWin();
        }

        VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("EventMyMerchantDeadCount", deadCount);
        VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("EventMyMerchantPassCount", passCount);
        // Remaining arrivals needed, e.g. 15 - 11 = 4.
        VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("EventMyMerchantNeedPassCount", 15 - passCount);
    }

    public override bool QuestCompleteTest(QuestType questType, int param)
    {
        // True while fewer than param friendly merchants have been lost.
        if(questType == QuestType.MerchantDead)
        {
            return deadCount < param;
        }

        return false;
    }

    private void OnMerchantArrive()
    {
        //给钱
        int add = VSConst.GetMisssionRewardBase(_mission.id, VSSetting.IsHard()) / 2;
        VS2BattleMain.instance.moneyBattleGet += add;
        string str = CibaLocalization.FormatScene("EventMyMerchantArrive", 3, add);
        CibaMsgScrollManager.ShowMsg(str);

        passCount++;
    }

    private void OnMerchantDead()
    {
        deadCount++;
        CibaMsgScrollManager.ShowSceneMsgWithKey("EventMyMerchantDead");
    }

    IEnumerator GenMerchant()
    {
        yield return new WaitForSeconds(delay);

        while (true)
        {
            if (VS2BattleMain.instance.isGameStop) break;

            _Build(Vector3.zero);
            _Build(CibaMath.AngleToDir(135f) * 200);
            _Build(CibaMath.AngleToDir(-135f) * 200);

            ++curWave;

            if (maxWave > 0 && curWave >= maxWave)
            {
                break;
            }

            yield return new WaitForSeconds(interval);
        }
    }

    private void _Build(Vector3 offset)
    {
        var vmain = VS2BattleMain.instance;

        // Side 0 and the human merchant, where the enemy version uses side 1.
        var vunit = (VSUnitAI_Merchant)vmain.CreateUnitOther(0, "Human_Merchant", _mission.level, _mission.star, typeof(VSUnitAI_Merchant));

        // As in the enemy event, only the start point takes the full offset, so every merchant
        // ends at the same x past the right edge.
        Vector3 _pos1 = new Vector3(-VSConst.battleFieldHalfX - 300, genPosY, 0) + offset;
        Vector3 _pos2 = new Vector3( VSConst.battleFieldHalfX + 300, genPosY + offset.y, 0 ) ;
        vunit.SetMerchant(_pos1, _pos2, this.OnMerchantArrive, this.OnMerchantDead);
    }

}
