using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mission event of a boss stage ("MEBoss,name,count,lanes,interval,delay,maxWave"): after delay
/// it sends count bosses down one random lane ("no"), all three lanes ("yes") or a fixed lane
/// index, maxWave waves interval seconds apart, each wave once the field has no boss left. When
/// the mission is won by killing bosses, it wins once every boss has died.
/// </summary>
class MEBoss : MissionEvent
{
    private VSPlayerUnitInfo infoBoss = new VSPlayerUnitInfo();
    protected float interval = 45f;
    protected float delay = 15f;
    private int genChl = -1;
    private bool genInAll;
    private int count = 1;
    private int maxWave = 1;
    private int curWave;
    private int deadCount;
    private bool gameOver;

    List<Unit> bossList = new List<Unit>();

    public override int GetBossCount()
    {
        return genInAll ? 3 * count * maxWave : count * maxWave;
    }

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramA = paramStr.Split(',');

        infoBoss.name = paramA[1];
        infoBoss.level = mission.level;
        infoBoss.star = mission.star;
        count = Mathf.Clamp(int.Parse(paramA[2]), 1, 3);

        if (paramA[3] == "yes")
        {
            genInAll = true;
        }
        else if (paramA[3] == "no")
        {
            genInAll = false;
            genChl = -1;
        }
        else
        {
            genInAll = false;
            genChl = int.Parse(paramA[3]);
        }

        interval = float.Parse(paramA[4]);
        delay = float.Parse(paramA[5]);
        maxWave = int.Parse(paramA[6]);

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

        if (!gameOver && VS2BattleMain.instance.bossKillMission && maxWave > 0 && deadCount >= GetBossCount() && !VS2BattleMain.instance.isGameStop)
        {
            gameOver = true;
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

            if (genInAll)
            {
                _CreateBoss(0);
                _CreateBoss(1);
                _CreateBoss(2);
            }
            else if (genChl == -1)
            {
                _CreateBoss(UnityEngine.Random.Range(0, 3));
            }
            else
            {
                _CreateBoss(genChl);
            }
            CibaMsgScrollManager.ShowSceneMsgWithKey("EventBoss");

            ++curWave;
            if (maxWave > 0 && curWave >= maxWave)
            {
                break;
            }

            yield return new WaitForSeconds(interval);
            yield return new WaitUntil(() => VSUnitAI_Boss.bossCount == 0);
            yield return new WaitForSeconds(0.5f);
        }
    }

    void _CreateBoss(int chl)
    {
        VS2BattleMain vmain = VS2BattleMain.instance;
        // Several bosses in one lane are spread sideways so they do not overlap.
        float step = 250f;
        float x = -step * (count - 1) / 2f;
        for (int i = 0; i < count; i++)
        {
            bossList.Add(vmain.CreateUnitBossEnemy1(infoBoss, chl, x + step * i, 0));
        }
    }
}
