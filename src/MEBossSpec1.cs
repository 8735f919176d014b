/*
 * Runs a boss-wave event in which each wave is one boss on the middle channel, escorted by two
 * medic units on the side channels. OnStart reads the interval, delay, wave count and difficulty,
 * then starts GenBoss. GenBoss spawns through _CreateBoss and, between waves, waits for the
 * interval and for all bosses to be gone. Only the bosses are tracked in bossList, so OnUpdate's
 * death count reaches GetBossCount once one boss per wave has died.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Ciba.Lib;

class MEBossSpec1 : MissionEvent
{
    private int maxWave;
    private int curWave;
    private int deadCount;

    protected float interval = 30f;
    protected float delay = 10;
    private int genChl = -1;

    private int level;
    private int star;

    private bool hard;

    List<Unit> bossList = new List<Unit>();

    public override int GetBossCount()
    {
        // One boss per wave; the medics are not counted.
        return maxWave;
    }

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        level = mission.level;
        star = mission.star;

        // Field 0 is not read here. Fields 1 to 4 hold the interval, the delay, the wave count and
        // the "yes" flag for the hard boss.
        string[] paramA = paramStr.Split(',');

        interval = float.Parse(paramA[1], System.Globalization.CultureInfo.InvariantCulture);
        delay = float.Parse(paramA[2], System.Globalization.CultureInfo.InvariantCulture);
        maxWave = int.Parse(paramA[3]);
        hard = paramA[4] == "yes";

        VS2BattleMain.instance.StartCoroutine(GenBoss());
    }
    public override void OnUpdate()
    {

        for (int i = bossList.Count - 1; i >= 0; --i)
        {
            if (bossList[i] == null || bossList[i].curHp <= 0)
            {
                bossList.RemoveAt(i);
                ++deadCount;
            }
        }

        // Unlike MEBossMini this does not check bossKillMission; with maxWave 0 the waves are
        // endless and the event wins nothing.
        if (maxWave > 0 && deadCount >= GetBossCount() && !VS2BattleMain.instance.isGameStop)
        {
            VS2BattleMain.instance.StartCoroutine(GameOver());
        }
    }

    IEnumerator GameOver()
    {
        yield return new WaitForSeconds(3);
        VS2BattleMain.instance.GameWin();
    }

    IEnumerator GenBoss()
    {
        yield return new WaitForSeconds(delay);

        while (true)
        {
            if (VS2BattleMain.instance.isGameStop) break;

            _CreateBoss();
           
            CibaMsgScrollManager.ShowSceneMsgWithKey("EventBoss");

            ++curWave;

            if (maxWave > 0 && curWave >= maxWave)
            {
                break;
            }

            yield return new WaitForSeconds(interval);
            // Unlike MEBossMini, the wait for every boss to be gone always happens here.
            yield return new WaitUntil(() => VSUnitAI_Boss.bossCount == 0);
            yield return new WaitForSeconds(0.5f);
        }
    }

    void _CreateBoss()
    {
        VS2BattleMain vbattle = VS2BattleMain.instance;

        //Boss
        VSPlayerUnitInfo info = new VSPlayerUnitInfo();
        // The hard flag only changes which boss prefab name is used; level and star come from the
        // mission.
        info.name = hard ? "Alien_Boss1c":"Alien_Boss1b";
        info.level = level;
        info.star = star;
        var boss = vbattle.CreateUnitBossEnemy1(info, 1, 0, 0);
        bossList.Add(boss);

        {
            VSPlayerUnitInfo info2 = new VSPlayerUnitInfo();
            // The boss was already created from this object above, so renaming the shared info
            // object here only affects the medic units.
            info.name = "Alien_MedicToBoss";
            info.level = level;
            info.star = star;

            // Medics spawn on channels 0 and 2 and are tied to this wave's boss through SetBoss.
            // They are not added to bossList.
            vbattle.CreateUnitBossEnemy1(info, 0, 0, 0).GetComponent<VSUnitAI_MedicToBoss>().SetBoss(boss);
            vbattle.CreateUnitBossEnemy1(info, 2, 0, 0).GetComponent<VSUnitAI_MedicToBoss>().SetBoss(boss);
        }

       
    }
}
