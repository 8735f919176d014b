/*
 * Sends stone units across the field in waves of three. OnStart reads the interval, delay and wave
 * limit, then starts GenStone. GenStone spawns through _Build until the wave limit is reached or
 * the battle stops. OnUpdate does nothing here, and OnStoneArrive is the only code that raises
 * waveCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


class MEStone : MissionEvent
{
    private VSMissionData.Mission _mission;
    private float genPosY;

    private int waveCount;

    private int maxWave;
    private int curWave;

    private int buildCount;

    protected float interval = 30f;
    protected float delay = 10;
    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramA = paramStr.Split(',');

        _mission = mission;
        
        interval = float.Parse(paramA[1], System.Globalization.CultureInfo.InvariantCulture);
        delay = float.Parse(paramA[2], System.Globalization.CultureInfo.InvariantCulture);
        maxWave = int.Parse(paramA[3]);

        buildCount = int.Parse(paramA[4]);

        VS2BattleMain.instance.StartCoroutine(GenStone());
    }
    public override void OnUpdate()
    {
        
    }
 
    private void OnStoneArrive()
    {
        waveCount++;
        CibaMsgScrollManager.ShowSceneMsgWithKey("EventStoneArrive");
    }

    IEnumerator GenStone()
    {
        yield return new WaitForSeconds(delay);

        while (true)
        {
            if (VS2BattleMain.instance.isGameStop) break;

            _Build(Vector3.zero);
            _Build(CibaMath.AngleToDir(135f) * 200);
            _Build(CibaMath.AngleToDir(-135f) * 200);

            ++curWave;

            // maxWave 0 keeps spawning until the battle stops.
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

        // Side 1 with the stone AI type; SetStone receives only the two points.
        var vunit = (VSUnitAI_Stone)vmain.CreateUnitOther(1, "StonePlayer", _mission.level, _mission.star, typeof(VSUnitAI_Stone));

        // Start and end sit at 1.55 times the outer channels' x. Only the start takes the full
        // offset, so all three stones end at one point. genPosY is not set from the parameters and
        // stays at 0.
        Vector3 _pos1 = new Vector3(VSConst.battleVSmoveChannelPosX[0] * 1.55f, genPosY, 0) + offset;
        Vector3 _pos2 = new Vector3(VSConst.battleVSmoveChannelPosX[2] * 1.55f, genPosY + offset.y, 0);
        vunit.SetStone(_pos1, _pos2);
    }

}
