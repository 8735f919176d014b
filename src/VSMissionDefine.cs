using UnityEngine;

/// <summary>
/// The mission tables of both difficulties. Init loads both once; SetDiffcult picks the one of the
/// current VSSetting.isHard before a scene reads missionData.
/// </summary>
public static class VSMissionDefine
{
    public const string pathNormal = "Data/Define/Mission";
    public const string pathHard = "Data/Define/MissionHard";

    public static VSMissionData missionData;

    static VSMissionData _normal;
    static VSMissionData _hard;

    public static void Init()
    {
        _normal = DataUtils.LoadDataFromAsset<VSMissionData>(pathNormal, true);
        _hard = DataUtils.LoadDataFromAsset<VSMissionData>(pathHard, true);
        missionData = _normal;
    }

    public static void SetDiffcult()
    {
        missionData = VSSetting.IsHard() ? _hard : _normal;
    }
}
