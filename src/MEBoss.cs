using UnityEngine;

/// <summary>
/// Mission event of a boss stage ("MEBoss,name,count,lanes,interval,delay,maxWave"): MEBossMini's
/// waves without its two optional switches (each wave waits for the field to clear and shows the
/// message), with count held to 1..3 and no win by kills when maxWave is 0 or less.
/// </summary>
class MEBoss : MEBossMini
{
    private int maxWave;

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramA = paramStr.Split(',');
        paramA[2] = Mathf.Clamp(int.Parse(paramA[2]), 1, 3).ToString();
        maxWave = int.Parse(paramA[6]);
        base.OnStart(mission, string.Join(",", paramA, 0, 7));
    }

    public override void OnUpdate()
    {
        if (maxWave > 0)
        {
            base.OnUpdate();
        }
    }
}
