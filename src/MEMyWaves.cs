/*
 * Sends waves of friendly units made of two unit types down one channel or all channels. OnStart
 * parses both unit names, their counts, the channel mode, the timing and the wave limit, then
 * starts GenWave. GenWave spawns each wave through _BuildGroup and waits an interval between
 * waves. No units are tracked and OnUpdate does nothing, so this event neither wins nor loses the
 * mission.
 */
using Ciba.Lib;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class MEMyWaves : MissionEvent
{
    
    private VSPlayerUnitInfo info1 = new VSPlayerUnitInfo();
    private VSPlayerUnitInfo info2 = new VSPlayerUnitInfo();

    private int genChl = -1;
    private bool genInAll;

    private int count1;
    private int count2;
    private int maxWave;
    private int curWave;

    protected float interval = 30f;
    protected float delay = 10;

    private bool showMsg = true;

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramA = paramStr.Split(',');

        info1.name = paramA[1];
        info1.level = mission.level;
        info1.star = mission.star;

        info2.name = paramA[2];
        info2.level = mission.level;
        info2.star = mission.star;

        count1 = int.Parse(paramA[3]);
        count2 = int.Parse(paramA[4]);
        // Field 5 is "yes" for all channels, "no" for a random channel each wave, or otherwise a
        // fixed channel index.
        if (paramA[5] == "yes")
        {
            genInAll = true;
        }
        else if(paramA[5] == "no")
        {
            genInAll = false;
            genChl = -1;
        }
        else
        {
            genInAll = false;
            genChl = int.Parse(paramA[5]);
        }

        interval = float.Parse(paramA[6], System.Globalization.CultureInfo.InvariantCulture);
        delay = float.Parse(paramA[7], System.Globalization.CultureInfo.InvariantCulture);
        maxWave = int.Parse(paramA[8]);

        // Field 9 is optional; only "no" hides the wave message.
        if (paramA.Length >= 10 && paramA[9] == "no")
        {
            showMsg = false;
        }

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
            if (VS2BattleMain.instance.isGameStop) break;

            if (genInAll)
            {
                for (int i = 0; i < 3; ++i)
                {
                    _BuildGroup(i);
                }
            }
            else if(genChl == -1)
            {
                _BuildGroup(UnityEngine.Random.Range(0, 3));
            }
            else
            {
                _BuildGroup(genChl);
            }
            
            ++curWave;

            // The message comes after this check, so the final wave spawns without it while
            // earlier waves show it.
            if (maxWave > 0 && curWave >= maxWave)
            {
                break;
            }
            if(showMsg)
            {
                CibaMsgScrollManager.ShowSceneMsgWithKey("EventMyWave");
            }
           
            yield return new WaitForSeconds(interval);
        }
    }

    void _BuildGroup(int chl)
    {
        VS2BattleMain vmain = VS2BattleMain.instance;

        // Side 0 units. A group is count1 of the first type followed by count2 of the second, e.g.
        // 3 and 2 give five units per channel, or fifteen with all channels.
        for(int i=0;i<count1;++i)
        {
            vmain.CreateUnit(0, info1, chl, 25f);
        }

        for (int i = 0; i < count2; ++i)
        {
            vmain.CreateUnit(0, info2, chl, 25f);
        }
    }
}
