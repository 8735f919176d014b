/*
 * Mission event that sends timed enemy waves. OnStart parses the parameters: two unit names (both
 * using the mission's level and star), a count for each, a channel mode, the interval, the initial
 * delay, a wave cap and an optional message flag. It then starts GenWave on the battle singleton.
 * Each wave creates count1 of the first unit and count2 of the second, in every channel, in one
 * random channel, or in a fixed channel.
 */
using System;
using System.Collections.Generic;
using System.Collections;


using UnityEngine;
using UnityEngine.SceneManagement;

class MEWaves : MissionEvent
{
    private bool genInAll;
    private int count1;
    private int count2;
    private int maxWave;
    private int curWave;

    VSPlayerUnitInfo info1 = new VSPlayerUnitInfo();
    VSPlayerUnitInfo info2 = new VSPlayerUnitInfo();
    int genChl = -1;
    protected float interval = 30;
    protected float delay = 10;
    bool showMsg = true;

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramArr = paramStr.Split(',');
        //记录单位名，数量，生成通道，级别，星级
        info1.name = paramArr[1];
        info1.level = mission.level;
        info1.star = mission.star;
        info2.name = paramArr[2];
        info2.level = mission.level;
        info2.star = mission.star;
        count1 = int.Parse(paramArr[3]);
        count2 = int.Parse(paramArr[4]);
        // Field 5 is "yes" for all three channels, or "no" for a new random channel each wave. Any
        // other value is parsed as a fixed channel index, and a non-numeric value throws
        // FormatException.
        if (paramArr[5] == "yes")
        {
            genInAll = true;
        }
        else if (paramArr[5] == "no")
        {
            genInAll = false;
            genChl = -1;
        }
        else
        {
            genInAll = false;
            genChl = int.Parse(paramArr[5]);
        }
        //记录时间1（心跳）时间2（初始延迟）
        interval = float.Parse(paramArr[6], System.Globalization.CultureInfo.InvariantCulture);
        delay = float.Parse(paramArr[7], System.Globalization.CultureInfo.InvariantCulture);
        maxWave = int.Parse(paramArr[8]);
        // Field 9 is optional. Only an exact "no" suppresses the wave message.
        if (paramArr.Length >= 10 && paramArr[9] == "no")
            showMsg = false;

        VS2BattleMain.instance.StartCoroutine(GenWave());
    }

    public override void OnUpdate()
    {

    }

    IEnumerator GenWave()
    {
        yield return new WaitForSeconds(delay);
        while (true)
        {
            if (VS2BattleMain.instance.isGameStop)
                break;

            if (genInAll)
            {
                for (int i = 0; i < 3; ++i)
                {
                    _BuildGroup(i);
                }
            }
            else
            {
                if (genChl == -1)
                {
                    _BuildGroup(UnityEngine.Random.Range(0, 3));
                }
                else
                {
                    _BuildGroup(genChl);
                }
            }
            curWave++;
            // A maxWave of zero or less means no limit. With maxWave 3, waves come at delay,
            // delay+interval and delay+2·interval. The coroutine ends right after the third wave,
            // before its message.
            if (maxWave > 0 && curWave >= maxWave)
                yield break;

            if (showMsg)
            {
                CibaMsgScrollManager.ShowSceneMsgWithKey("EventEnemyWave");
            }

            yield return new WaitForSeconds(interval);
        }
    }

    void _BuildGroup(int chl)
    {
        VS2BattleMain battle = VS2BattleMain.instance;
        for (int i = 0; i < count1; ++i)
        {
            battle.CreateUnit(1, info1, chl, 25f, false);
        }

        for (int i = 0; i < count2; ++i)
        {
            battle.CreateUnit(1, info2, chl, 25f, false);
        }
    }
}
