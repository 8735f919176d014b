/*
 * Keeps the levels of owned techs and derives research points from them. techPoint and
 * techPointLeft are not serialized, so after Load they are zero until Check recomputes them. Check
 * takes the fleet base level and subtracts the levels already spent. LevelUpTech spends one point
 * and saves, IsTechEnable evaluates a tech's prerequisite string from VSTechDefine, and SetGlobal
 * applies owned levels to a GlobalChars.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("VSPlayerTech")]
public class VSPlayerTechData
{
    [XmlIgnore]
    public int techPoint;
    [XmlIgnore]
    public int techPointLeft;

    public const string filename = "VSPlayerTech";

    [XmlElement("TechOwn")]
    public List<VSTechOwn> techs = new List<VSTechOwn>();

    public VSPlayerTechData()
    {

    }
    public void Save()
    {
        DataUtils.SaveDataToSave(this, filename);
    }
    public void Check()
    {
        // 研究点仅由航母等级决定
        techPoint = VSWorldData.fleet.baseInfo.level;
        techPointLeft = techPoint - GetTechPointUsed();
    }
    /// <summary>
    /// Without a save file this returns an empty, unsaved instance; the file is first written on
    /// the next Save.
    /// </summary>
    public static VSPlayerTechData Load()
    {
        if (!CibaXmlFile.ExistsInSavePath(filename))
        {
            VSPlayerTechData newData = new VSPlayerTechData();
            return newData;
        }
        return CibaXmlSerialize.LoadFromSavePath<VSPlayerTechData>(filename, true);
    }
    public int GetTech(VSTechType techType)
    {
        VSTechOwn tech = techs.Find(x => { return x.type == techType; });
        if (tech == null) return 0;
        return tech.level;
    }
    public void ClearTech()
    {
        techs.Clear();
        Check();
        Save();
    }
    /// <summary>
    /// Each level costs one point, so techs at levels 2 and 3 have used 5.
    /// </summary>
    public int GetTechPointUsed()
    {
        int point = 0;
        techs.ForEach(x =>
        {
            point += x.level;
        });
        return point;
    }

    /// <summary>
    /// Adjusts techPointLeft directly instead of rerunning Check; a new tech enters at level 1.
    /// </summary>
    public void LevelUpTech(VSTechType techType)
    {
        VSTechOwn tech = techs.Find(x => { return x.type == techType; });
        if (tech == null)
        {
            tech = new VSTechOwn();
            tech.level = 1;
            tech.type = techType;
            techs.Add(tech);
            techPointLeft -= 1;
            Save();
        }
        else
        {
            tech.level += 1;
            techPointLeft -= 1;
            Save();
        }
    }
    public bool IsTechEnable(VSTechType techType)
    {
        VSTech tech = VSTechDefine.Get(techType);
        if (tech.front == string.Empty) return true;
        // Tested before the general Classify prefix so that the total over all techs is used,
        // rather than a classification named All.
        if (tech.front.Equals("ClassifyAll"))
        {
            int sum = 0;
            foreach (var item in techs)
            {
                sum += item.level;
            }
            return sum >= tech.frontParam;
        }
        if (tech.front.StartsWith("Classify"))
        {
            string classifyStr = tech.front.Replace("Classify", string.Empty);
            int sum = _GetTechPointUsed(classifyStr);
            return sum >= tech.frontParam;
        }
        // Any other front is read as a tech type name. A name that is not a VSTechType member
        // makes Enum.Parse throw, and the tech counts as locked.
        try
        {
            VSTechType techFront = (VSTechType)System.Enum.Parse(typeof(VSTechType), tech.front);
            return GetTech(techFront) >= tech.frontParam;
        }
        catch(System.Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Sums the levels of owned techs in the given classification; an unknown classification name
    /// yields 0.
    /// </summary>
    private int _GetTechPointUsed(string classifyStr)
    {
        try
        {
            VSTechClassify classifyFront = (VSTechClassify)System.Enum.Parse(typeof(VSTechClassify), classifyStr);
            int classifySum = 0;
            foreach (var item in techs)
            {
                VSTech techFrontTech = VSTechDefine.Get(item.type);
                if (techFrontTech.classify == classifyFront)
                {
                    classifySum += item.level;
                }
            }
            return classifySum;
        }
        catch (System.Exception)
        {
            return 0;
        }
    }

    public void SetGlobal(GlobalChars chars)
    {
        for (int i = 0; i < techs.Count; ++i)
        {
            VSTechType techType = techs[i].type;
            int level = techs[i].level;
            // Techs at level 0 or below are skipped.
            if (level > 0)
            {
                VSTechDefine.RunTechCharFunc(techType, level, chars);
            }
        }
    }
}
