using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Stars and chest state of every mission, one list per difficulty. A star code is three '0'/'1'
/// characters, one per star; an empty code means locked. Mission 1 is always open, and earning the
/// first star of a mission opens the next one. Chest: 0 none, 1 waiting on the map, 2 opened.
/// The diff argument: -1 the current difficulty, 0 normal, 1 hard.
/// </summary>
[XmlRoot("VSMissionPass")]
public class VSMissionPassData
{
    public const string filename = "VSMissionPass";
    public const int missionCount = 40;

    public class Pass
    {
        [XmlAttribute]
        public int id;
        [XmlAttribute]
        public string star = string.Empty;
        [XmlAttribute]
        public int chest;

        public int GetStarCount()
        {
            int count = 0;
            for (int i = 0; i < star.Length && i < 3; ++i)
            {
                if (star[i] != '0')
                {
                    count++;
                }
            }
            return count;
        }
    }

    [XmlArray("Normal")]
    [XmlArrayItem("Pass")]
    public List<Pass> normal = new List<Pass>();

    [XmlArray("Hard")]
    [XmlArrayItem("Pass")]
    public List<Pass> hard = new List<Pass>();

    public VSMissionPassData()
    {
    }

    public void Save()
    {
        DataUtils.SaveDataToSave(this, filename);
    }

    List<Pass> _List(int diff)
    {
        if (diff < 0)
        {
            return VSSetting.IsHard() ? hard : normal;
        }
        return diff == 0 ? normal : hard;
    }

    Pass _GetOrNew(int id, int diff)
    {
        List<Pass> list = _List(diff);
        Pass p = list.Find(x => x.id == id);
        if (p == null)
        {
            p = new Pass();
            p.id = id;
            p.star = (id == 1) ? "000" : string.Empty;
            list.Add(p);
        }
        if (p.star == null)
        {
            p.star = string.Empty;
        }
        return p;
    }

    public Pass GetPassData(int id, int diff)
    {
        return _GetOrNew(id, diff);
    }

    public bool IsPass(int id, int diff = -1)
    {
        return _GetOrNew(id, diff).GetStarCount() > 0;
    }

    public string GetStar(int id, int diff)
    {
        return _GetOrNew(id, diff).star;
    }

    public int GetStarCount(int id, int diff = -1)
    {
        return _GetOrNew(id, diff).GetStarCount();
    }

    public bool[] GetStarBool(int id)
    {
        string star = _GetOrNew(id, -1).star;
        bool[] rst = new bool[3];
        for (int i = 0; i < 3 && i < star.Length; ++i)
        {
            rst[i] = star[i] != '0';
        }
        return rst;
    }

    /// <summary>
    /// Stars already held are kept. The first star puts the mission chest on the map and opens the
    /// next mission.
    /// </summary>
    public void SetStar(int id, bool[] stars)
    {
        Pass p = _GetOrNew(id, -1);
        bool firstPass = p.GetStarCount() == 0;
        bool[] have = GetStarBool(id);
        char[] code = new char[3];
        for (int i = 0; i < 3; ++i)
        {
            code[i] = (have[i] || (i < stars.Length && stars[i])) ? '1' : '0';
        }
        p.star = new string(code);

        if (firstPass && p.GetStarCount() > 0)
        {
            if (p.chest == 0)
            {
                p.chest = 1;
            }
            _Unlock(id + 1, -1);
        }
    }

    void _Unlock(int id, int diff)
    {
        if (id < 1 || id > missionCount) return;
        Pass next = _GetOrNew(id, diff);
        if (next.star == string.Empty)
        {
            next.star = "000";
        }
    }

    public int GetChest(int id)
    {
        return _GetOrNew(id, -1).chest;
    }

    public void SetChestOpened(int id)
    {
        _GetOrNew(id, -1).chest = 2;
    }

    /// <summary>
    /// Repairs the unlock chain in both difficulties: mission 1 is open, and every passed mission
    /// opens the next.
    /// </summary>
    public void Check()
    {
        for (int diff = 0; diff <= 1; ++diff)
        {
            _Unlock(1, diff);
            for (int id = 1; id < missionCount; ++id)
            {
                if (IsPass(id, diff))
                {
                    _Unlock(id + 1, diff);
                }
            }
        }
    }
}
