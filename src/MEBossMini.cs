/*
 * Spawns boss waves from a comma-separated parameter string and wins the mission once enough of
 * those bosses have died. OnStart parses the fields and starts the GenBoss coroutine on the battle
 * main instance. GenBoss waits the initial delay, spawns one wave per loop through _CreateBoss and
 * pauses between waves. Every spawned unit goes into bossList. Each frame, OnUpdate drops dead or
 * destroyed entries, counts them in deadCount and compares that count with GetBossCount to start
 * the delayed win.
 */
using Ciba.Lib;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class MEBossMini : MissionEvent
{
    
    private VSPlayerUnitInfo infoBoss = new VSPlayerUnitInfo();
    protected float interval = 30f;
    protected float delay = 10;
    private int genChl = -1;

    private bool genInAll;
    private int count;
    private int maxWave;
    private int curWave;
    private int deadCount; 

    private float _count;
    private bool showMsg = true;
    private bool waitNoBoss = true;

    List<Unit> bossList = new List<Unit>();

    public override int GetBossCount()
    {
        // Expected total of bosses over all waves. With all channels, three groups of count spawn
        // per wave, so count 2 and maxWave 4 give 3 * 2 * 4 = 24, against 8 on a single channel.
        // With maxWave 0 the result is 0.
        return genInAll ? 3 * count * maxWave: count *maxWave;
    }

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramA = paramStr.Split(',');
        genInAll = paramA[2] == "yes";

        infoBoss.name = paramA[1];
        infoBoss.level = mission.level;
        infoBoss.star = mission.star;
        count = int.Parse(paramA[2]);

        // The fourth field picks the channels: "yes" spawns on all three, "no" picks a random
        // channel every wave (genChl -1), and any other text must parse as a fixed channel index.
        if(paramA[3] == "yes")
        {
            _count = 3;
            genInAll = true;
        }
        else if(paramA[3] == "no")
        {
            _count = 1;
            genInAll = false;
            genChl = -1;
        }
        else
        {
            _count = 1;
            genInAll = false;
            genChl = int.Parse(paramA[3]);
        }

        // The invariant culture makes "2.5" parse the same way whatever the device's locale is.
        interval = float.Parse(paramA[4], System.Globalization.CultureInfo.InvariantCulture);
        delay = float.Parse(paramA[5], System.Globalization.CultureInfo.InvariantCulture);
        maxWave = int.Parse(paramA[6]);

        // Fields 7 and 8 are optional. Only an explicit "no" turns off waiting for bosses to clear
        // or turns off the wave message.
        if(paramA.Length >= 8 && paramA[7] == "no")
        {
            waitNoBoss = false;
        }
        if(paramA.Length >=9 && paramA[8] == "no")
        {
            showMsg = false;
        }

        VS2BattleMain.instance.StartCoroutine(GenBoss());
    }
    public override void OnUpdate()
    {
       
        // Walking backwards lets RemoveAt drop entries without skipping the one that slides into
        // the freed index. The null test also catches Unity objects that were already destroyed.
        for (int i = bossList.Count - 1; i >= 0; --i)
        {
            if(bossList[i] == null || bossList[i].curHp <= 0)
            {
                bossList.RemoveAt(i);
                ++deadCount;
            }
        }

        // maxWave 0 means endless waves, so only a finite wave count can lead to a win. The win
        // also needs the battle to be a boss-kill mission.
        if (VS2BattleMain.instance.bossKillMission && maxWave > 0 && deadCount >= GetBossCount() && ! VS2BattleMain.instance.isGameStop)
        {
            VS2BattleMain.instance.StartCoroutine(GameOver());
        }
    }

    IEnumerator GameOver()
    {
        // The win is reported three seconds after the kill count is reached.
        yield return new WaitForSeconds(3);
        VS2BattleMain.instance.GameWin();
    }

    IEnumerator GenBoss()
    {
        yield return new WaitForSeconds(delay);

        while (true)
        {
            // This is checked at the top of each pass, so a stopped battle ends spawning,
            // including after the waits below.
            if (VS2BattleMain.instance.isGameStop) break;
            if(genInAll)
            {
                _CreateBoss(0);
                _CreateBoss(1);
                _CreateBoss(2);
            }
            else if(genChl == -1)
            {
                // The integer overload of Random.Range excludes its upper bound, so this gives
                // channel 0, 1 or 2.
                _CreateBoss(UnityEngine.Random.Range(0, 3));
            }
            else
            {
                _CreateBoss(genChl);
            }

            if(showMsg)
            {
                CibaMsgScrollManager.ShowSceneMsgWithKey("EventBoss");
            }
            
            ++curWave;

            // The check comes before the wait, so the coroutine ends right after the last wave
            // instead of idling for one more interval.
            if (maxWave > 0 && curWave >= maxWave)
            {
                break;
            }

            yield return new WaitForSeconds(interval);

            if(waitNoBoss)
            {
                // With waitNoBoss set, the next wave also waits until the static
                // VSUnitAI_Boss.bossCount falls to zero, then waits another half second.
                yield return new WaitUntil(() => VSUnitAI_Boss.bossCount == 0);
                yield return new WaitForSeconds(0.5f);
            }

           
        }
    }

    void _CreateBoss(int chl)
    {
        VS2BattleMain vmain = VS2BattleMain.instance;

        // Bosses on one channel are spread symmetrically by the third argument: one at 0, two at
        // -200 and 200, three at -250, 0 and 250. A count of 0 or less still spawns one, and
        // counts above 3 match no branch and spawn none.
        if (count <= 1)
        {
            bossList.Add(vmain.CreateUnitBossEnemy1(infoBoss, chl, 0f, 0));
           
        }
        else if(count == 2)
        {
            bossList.Add(vmain.CreateUnitBossEnemy1(infoBoss, chl, -200f, 0));
            bossList.Add(vmain.CreateUnitBossEnemy1(infoBoss, chl, 200f, 0));
        }
        else if (count == 3)
        {
            bossList.Add(vmain.CreateUnitBossEnemy1(infoBoss, chl, -250f, 0));
            bossList.Add(vmain.CreateUnitBossEnemy1(infoBoss, chl, 0f, 0));
            bossList.Add(vmain.CreateUnitBossEnemy1(infoBoss, chl, 250f, 0));
        }
    }
}
