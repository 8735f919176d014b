/// <summary>
/// Base for mission scripts. Every hook does nothing by default, QuestCompleteTest returns false
/// and GetBossCount returns 0.
/// </summary>
abstract class MissionEvent
{
    public virtual void OnStart(VSMissionData.Mission mission, string paramStr)
    {
    }

    public virtual void OnUpdate()
    {
    }

    public virtual bool QuestCompleteTest(QuestType questType, int param)
    {
        return false;
    }

    public virtual int GetBossCount()
    {
        return 0;
    }
}
