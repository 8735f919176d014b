using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One difficulty's mission table (define file Data/Define/Mission or Data/Define/MissionHard).
/// Id 0 is the extra slot for the tutorial battle or the current random pirate mission; ids 1.. are
/// the campaign, 10 per chapter.
/// </summary>
[XmlRoot("VSMissionData")]
public class VSMissionData
{
    /// <summary>
    /// A mission: the enemy base, turret, skill and units, the quests for the stars, the enemy's
    /// building points and AI, and the scripted events. VSEndlessData saves one, so every part is
    /// created by the constructor and serializes.
    /// </summary>
    public class Mission
    {
        [XmlAttribute]
        public int id;
        [XmlAttribute]
        public int faction = 2;
        [XmlAttribute]
        public int level = 1;
        [XmlAttribute]
        public int star;

        [XmlElement("BaseInfo")]
        public VSPlayerBaseInfo baseInfo = new VSPlayerBaseInfo();
        [XmlElement("Unit")]
        public List<VSPlayerUnitInfo> units = new List<VSPlayerUnitInfo>();
        [XmlElement("Quest")]
        public MissionQuest quest = new MissionQuest();
        [XmlElement("Build")]
        public MissionBuild build = new MissionBuild();
        [XmlElement("AIPreference")]
        public AIPreference aiPerference = new AIPreference();

        /// <summary>
        /// Empty means the enemy has no base skill.
        /// </summary>
        [XmlAttribute]
        public string skill = string.Empty;
        [XmlAttribute]
        public string turret = string.Empty;
        /// <summary>
        /// Events split on ';'. A leading '*' keeps an event to normal mode, '!' to hard mode.
        /// </summary>
        [XmlElement("EventList")]
        public string eventList = string.Empty;
        /// <summary>
        /// "Pirate", "Endless"+n or the tutorial name; also the analytics level name of mission 0.
        /// </summary>
        [XmlAttribute]
        public string missionSpecialName = string.Empty;

        public Mission()
        {
        }

        /// <summary>
        /// Boss missions (an event with a boss, or a boss-kill quest) last 10 minutes, others 8.
        /// </summary>
        public bool IsBossMission()
        {
            if (eventList != null && eventList.Contains("MEBoss"))
            {
                return true;
            }
            return quest.quest1 == QuestType.EnemyBossKill
                || quest.quest2 == QuestType.EnemyBossKill
                || quest.quest3 == QuestType.EnemyBossKill;
        }

        public int GetGameTimeInMinute()
        {
            return IsBossMission() ? 10 : 8;
        }
    }

    /// <summary>
    /// Quest 1 wins the battle; quests 2 and 3 give the second and third stars.
    /// </summary>
    public class MissionQuest
    {
        [XmlAttribute]
        public QuestType quest1 = QuestType.DestroyBase;
        [XmlAttribute]
        public QuestType quest2 = QuestType.TurretNoDamaged;
        [XmlAttribute]
        public QuestType quest3 = QuestType.WinInTime;
        [XmlAttribute]
        public int questParam1;
        [XmlAttribute]
        public int questParam2;
        [XmlAttribute]
        public int questParam3;
    }

    /// <summary>
    /// The enemy's building points: start, recovery per second, and the recovery scale once a boss
    /// is out.
    /// </summary>
    public class MissionBuild
    {
        [XmlAttribute]
        public int initPoint = 10;
        [XmlAttribute]
        public float pointRecoverSpeed = 1f;
        [XmlAttribute]
        public float rocoverScaleOnBoss = 1f;
    }

    [XmlElement("Mission")]
    public List<Mission> missions = new List<Mission>();

    Dictionary<int, Mission> _dict;

    /// <summary>
    /// In endless mode mission 0 is the endless stage; otherwise an empty slot 0 gets a new random
    /// pirate mission at the fleet's level. An unknown campaign id gives null.
    /// </summary>
    public Mission Get(int missionId)
    {
        if (missionId == 0 && VSSetting.isEndlessMode && VSWorldData.endless != null)
        {
            return VSWorldData.endless.mission;
        }
        if (_dict == null || _dict.Count != missions.Count)
        {
            _dict = new Dictionary<int, Mission>();
            foreach (Mission m in missions)
            {
                _dict[m.id] = m;
            }
        }
        Mission rst;
        if (!_dict.TryGetValue(missionId, out rst) && missionId == 0 && VSWorldData.fleet != null)
        {
            CreateRandom(3, VSWorldData.fleet.baseInfo.level);
            rst = missions[missions.Count - 1];
        }
        return rst;
    }

    void _Set(Mission m)
    {
        missions.RemoveAll(x => x.id == m.id);
        missions.Add(m);
        _dict = null;
    }

    /// <summary>
    /// Mission 0 becomes a random pirate mission at the given level, with n random enemy units.
    /// The map shows it at a newly picked pirate marker.
    /// </summary>
    public void CreateRandom(int n, int level)
    {
        Mission m = new Mission();
        m.id = 0;
        m.missionSpecialName = "Pirate";
        m.faction = Random.Range(0, 2) == 0 ? 3 : 2;
        string prefix = m.faction == 3 ? "Human_" : "Alien_";
        if (level < 1) level = 1;
        int star = Mathf.Clamp(level / 10, 0, 3);
        m.level = level;
        m.star = star;
        m.baseInfo.unitName = prefix + "Base";
        m.baseInfo.level = level;
        m.baseInfo.star = star;

        string[] turrets = { "TurretNormal", "TurretMissile", "TurretAOE", "TurretLance" };
        m.turret = prefix + turrets[Random.Range(0, turrets.Length)];
        string[] skills = { "BaseAOEMissleCircle", "BaseAOEMissleArray", "BaseBigBomb", "BaseLaser" };
        m.skill = skills[Random.Range(0, skills.Length)];

        List<string> unitTypes = new List<string> {
            "Fighter", "Ranger", "Frigate", "Flash", "SmallTank", "Cruiser", "Assassin", "Bomber", "Carry",
            "Flamer", "Shootgun", "BattleShip", "Guard", "Tank", "Medic" };
        for (int i = 0; i < n && unitTypes.Count > 0; ++i)
        {
            int pick = Random.Range(0, unitTypes.Count);
            m.units.Add(new VSPlayerUnitInfo(prefix + unitTypes[pick], level, star));
            unitTypes.RemoveAt(pick);
        }

        m.quest.quest1 = QuestType.DestroyBase;
        m.quest.quest2 = QuestType.TurretNoDamaged;
        m.quest.quest3 = QuestType.WinInTime;
        m.quest.questParam2 = 3;
        m.quest.questParam3 = 240;
        m.build.initPoint = 10;
        m.build.pointRecoverSpeed = 1.2f;
        m.aiPerference.rushLevel = Random.Range(1, 3);
        m.aiPerference.cheatLevel = 3;

        _Set(m);
        VSWorldMapMain.RandomMissionShowSub = -1;
    }

    /// <summary>
    /// Mission 0 becomes the first-launch tutorial battle: a weak alien fleet with no skill and no
    /// events (METutorial is added by the battle itself).
    /// </summary>
    public void CreateTutorial()
    {
        Mission m = new Mission();
        m.id = 0;
        m.missionSpecialName = "Tutorial";
        m.faction = 2;
        m.level = 1;
        m.star = 0;
        m.baseInfo.unitName = "Alien_Base";
        m.baseInfo.level = 1;
        m.turret = "Alien_TurretNormal";
        m.skill = string.Empty;
        m.units.Add(new VSPlayerUnitInfo("Alien_Fighter", 1, 0));
        m.units.Add(new VSPlayerUnitInfo("Alien_Ranger", 1, 0));
        m.units.Add(new VSPlayerUnitInfo("Alien_Frigate", 1, 0));
        m.quest.quest1 = QuestType.DestroyBase;
        m.quest.quest2 = QuestType.DestroyBase;
        m.quest.quest3 = QuestType.DestroyBase;
        m.build.initPoint = 0;
        m.build.pointRecoverSpeed = 0f;
        m.aiPerference.rushLevel = 1;
        m.aiPerference.cheatLevel = 0;
        _Set(m);
    }
}
