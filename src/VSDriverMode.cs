/// <summary>
/// How a driver works (attribute driverMode of Data/Define/VSDriverDefine): one characteristic, two
/// characteristics, a skill bonus, or extra levels.
/// </summary>
public enum VSDriverMode
{
    Base,
    MultiChar,
    Skill,
    LevelUp,
}
