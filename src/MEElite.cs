/*
 * Spawns waves of elite units, optionally with a pair of bosses, on channels chosen by a numeric
 * generation mode. OnStart parses the parameters and starts GenBoss. Each wave starts one
 * _CreateElite coroutine per chosen channel, and those coroutines add what they create to
 * bossList. Each frame, OnUpdate rerolls the random channel used by modes 1 and 2, and removes
 * invalid units from bossList while counting them in deadCount. This event itself never ends the
 * mission.
 */
using Ciba.Lib;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//精英
class MEElite : MissionEvent
{
    
    /// <summary>
    /// Shared by elites and bosses, so both use the same unit name, level and star.
    /// </summary>
    private VSPlayerUnitInfo infoElite = new VSPlayerUnitInfo();

    //生成方式
    private int genWay;

    private int count;
    private int maxWave;
    private int curWave;
    private int rangeNumber;
    private int deadCount;

    /// <summary>
    /// Set by mode 5 and cleared by mode 6. While it is true, each _CreateElite call also spawns
    /// two bosses. Other modes leave it as it was.
    /// </summary>
    private bool createPosition;

    protected float interval = 30f;
    protected float delay = 10;

    private bool showMsg = true;
    List<Unit> bossList = new List<Unit>();

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramA = paramStr.Split(',');

        infoElite.name = paramA[1];
        infoElite.level = mission.level;
        infoElite.star = mission.star;

        count = int.Parse(paramA[2]);
        genWay = int.Parse(paramA[3]);
       
        interval = float.Parse(paramA[4], System.Globalization.CultureInfo.InvariantCulture);
        delay = float.Parse(paramA[5], System.Globalization.CultureInfo.InvariantCulture);
        maxWave = int.Parse(paramA[6]);

        if (paramA.Length >= 8 && paramA[7] == "no")
        {
            showMsg = false;
        }

        VS2BattleMain.instance.StartCoroutine(GenBoss());
    }
    public override void OnUpdate()
    {

        // A float range truncated to int: (-0.49, 1) gives 0, [1, 2) gives 1 and [2, 2.49] gives
        // 2. Channels 0, 1 and 2 therefore come up about 50%, 34% and 16% of the time. GenBoss
        // reads whatever value the last frame left.
        rangeNumber = (int)UnityEngine.Random.Range(-0.49f, 2.49f);
        
        for (int i = bossList.Count - 1; i >= 0; --i)
        {
            // Uses isValid rather than hit points, so any unit that stops being valid counts as
            // dead.
            if (bossList[i] == null || !bossList[i].isValid)
            {
                bossList.RemoveAt(i);
                ++deadCount;
            }
        }
    }
    IEnumerator GenBoss()
    {
        yield return new WaitForSeconds(delay);

        while (true)
        {
            if (VS2BattleMain.instance.isGameStop) break;

            if (genWay == 1)//随机一路
            {
                VS2BattleMain.instance.StartCoroutine(_CreateElite(rangeNumber));
            }
            else if (genWay == 2)//随机两路
            {
                // Mode 2 pairs the random channel with the middle one. When the roll is 1, both
                // groups land on channel 1.
                VS2BattleMain.instance.StartCoroutine(_CreateElite(rangeNumber));
                VS2BattleMain.instance.StartCoroutine(_CreateElite(1));
            }
            else if (genWay == 3)//三路
            {
                VS2BattleMain.instance.StartCoroutine(_CreateElite(0));
                VS2BattleMain.instance.StartCoroutine(_CreateElite(1));
                VS2BattleMain.instance.StartCoroutine(_CreateElite(2));
            }
            else if (genWay == 4)//只左路
            {
                VS2BattleMain.instance.StartCoroutine(_CreateElite(0));
            }
            else if (genWay == 5)//只中路+boss
            {
                VS2BattleMain.instance.StartCoroutine(_CreateElite(1));
                // Setting the flag after StartCoroutine still affects this wave, because
                // _CreateElite defers its spawning.
                createPosition = true;
            }
            else if (genWay == 6)//只右路
            {
                VS2BattleMain.instance.StartCoroutine(_CreateElite(2));
                createPosition = false;
            }
            else if (genWay == 7)//只中路
            {
                VS2BattleMain.instance.StartCoroutine(_CreateElite(1));
            }

            if (showMsg)
            {
                CibaMsgScrollManager.ShowSceneMsgWithKey("EventBoss");
            }
            ++curWave;

            if (maxWave > 0 && curWave >= maxWave)
            {
                break;
            }

            // There is no wait for the field to clear here; waves come every interval plus half a
            // second.
            yield return new WaitForSeconds(interval);
            
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator _CreateElite(int chl)
    {
        // StartCoroutine runs only up to this yield, so the spawning below happens on a later
        // frame, after GenBoss has set createPosition for the wave.
        yield return new WaitForSeconds(0f);
        VS2BattleMain vmain = VS2BattleMain.instance;


        //精英怪
        for (int i = 0; i < count; ++i)
        {
            // count elites are created for side 1 on this channel; a count of 0 spawns none.
            bossList.Add(vmain.CreateUnit(1, infoElite, chl));
        }

        //boss
        if (createPosition)
        {
            // The boss pair stands at -150 and 150 on the third argument.
            bossList.Add(vmain.CreateUnitBossEnemy1(infoElite, chl, -150, 0));
            bossList.Add(vmain.CreateUnitBossEnemy1(infoElite, chl, 150, 0));

        }

    }
}
