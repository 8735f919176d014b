/*
 * Sends enemy merchant units across the battlefield in waves of three and wins the mission once 15
 * of them have been killed. GenMerchant spawns each wave through _Build. _Build hands every
 * merchant its start and end points plus the arrive and death callbacks that update passCount and
 * deadCount. Each frame, OnUpdate unlocks the turret shield, checks the kill count and appends the
 * counters to the quest text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


class MEMerchant : MissionEvent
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

        if (deadCount >= 15 && !VS2BattleMain.instance.isGameStop)
        {
            VS2BattleMain.instance.GameWin();
        }

        // Text is appended, not assigned, every frame. The last line shows the kills still needed,
        // e.g. 15 - 9 = 6.
        VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("EventMerchantDeadCount", deadCount);
        VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("EventMerchantPassCount", passCount);
        VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("EventMerchantNeedPassCount", 15 - deadCount);
    }

    public override bool QuestCompleteTest(QuestType questType, int param)
    {
        if (questType == QuestType.MerchantPass)
        {
            // True while fewer than param merchants have got through, e.g. param 3 with 2
            // arrivals.
            return passCount < param;
        }

        return false;
    }

    private void OnMerchantArrive()
    {
        passCount++;
        CibaMsgScrollManager.ShowSceneMsgWithKey("EventMerchantArrive");
    }


    private void OnMerchantDead()
    {
        deadCount++;
        CibaMsgScrollManager.ShowSceneMsgWithKey("EventMerchantDead");
    }

    IEnumerator GenMerchant()
    {
        yield return new WaitForSeconds(delay);

        while (true)
        {
            if (VS2BattleMain.instance.isGameStop) break;

            _Build(Vector3.zero);
            // Besides the centre merchant, two more are offset by 200 along the directions
            // CibaMath.AngleToDir gives for 135 and -135 degrees.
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

        var vunit = (VSUnitAI_Merchant)vmain.CreateUnitOther(1, "Alien_Merchant", _mission.level, _mission.star, typeof(VSUnitAI_Merchant));

        // The start point gets the whole offset but the end point only its y part. The three
        // merchants enter at different spots 300 units beyond the left edge and head for points
        // 300 beyond the right edge, all at the same x.
        Vector3 _pos1 = new Vector3(-VSConst.battleFieldHalfX - 300, genPosY, 0) + offset;
        Vector3 _pos2 = new Vector3(VSConst.battleFieldHalfX + 300, genPosY + offset.y, 0);
        vunit.SetMerchant(_pos1, _pos2, this.OnMerchantArrive, this.OnMerchantDead);
    }

}
