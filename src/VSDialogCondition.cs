/// <summary>
/// When a dialog stage plays. Stored by name: the condition attribute of Data/Lang/*/Dialog and part
/// of the played key "stage-condition" in VSDialogPlay.
/// </summary>
public enum VSDialogCondition
{
    MainMenuFirst,
    WorldMapMissionEnter,
    WorldMapPirateAppear,
    MissionPrepare,
    Battle,
    BattleBossIn,
    BattleTutorial,
    BattleTutorialItem,
    BattleTutorialItemStart,
    BattleTutorialSkill,
    BattleTutorialSkillUnit,
    BattleTutorialOver,
    EndlessStart,
}
