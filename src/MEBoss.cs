using UnityEngine;

/// <summary>
/// Mission event of a boss stage ("MEBoss,name,count,lanes,interval,delay,maxWave"): MEBossMini's
/// waves without its two optional switches (each wave waits for the field to clear and shows the
/// message), with count held to 1..3.
/// </summary>
class MEBoss : MEBossMini
{
    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        string[] paramA = paramStr.Split(',');
        paramA[2] = Mathf.Clamp(int.Parse(paramA[2]), 1, 3).ToString();
        base.OnStart(mission, string.Join(",", paramA, 0, 7));
    }
}
