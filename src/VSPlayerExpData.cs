using System.Xml.Serialization;

/// <summary>
/// Experience of the base toward its next level (VSConst.GetBaseLevelUpExperience). It saves
/// itself; SaveAll does not.
/// </summary>
[XmlRoot("VSPlayerExp")]
public class VSPlayerExpData
{
    public const string filename = "VSPlayerExp";

    [XmlElement("BaseExp")]
    public int baseExp;

    public static VSPlayerExpData Load()
    {
        if (DataUtils.ExistsFileInSave(filename))
        {
            return DataUtils.LoadDataFromSave<VSPlayerExpData>(filename, true);
        }
        return new VSPlayerExpData();
    }

    public void Save()
    {
        DataUtils.SaveDataToSave(this, filename);
    }

    /// <summary>
    /// Experience stays within 0 and the need of the current level.
    /// </summary>
    public void Check()
    {
        int need = _Need();
        if (baseExp < 0 || baseExp > need)
        {
            baseExp = baseExp < 0 ? 0 : need;
            Save();
        }
    }

    int _Need()
    {
        return VSConst.GetBaseLevelUpExperience(VSWorldData.fleet.baseInfo.level);
    }

    /// <summary>
    /// 0..1, full at the level cap.
    /// </summary>
    public float GetBaseExpLevelRate()
    {
        if (VSWorldData.fleet.baseInfo.level >= VSConst.MAX_LEVEL)
        {
            return 1f;
        }
        return (float)baseExp / _Need();
    }

    public string GetBaseExpLevelText()
    {
        if (VSWorldData.fleet.baseInfo.level >= VSConst.MAX_LEVEL)
        {
            return "MAX";
        }
        return baseExp + "/" + _Need();
    }
}
