/*
 * Tracks one player's build economy in battle: two currencies, point and skillPoint, that refill
 * over time, plus per-slot unit costs and population limits. AddUnitInfo fills six parallel lists
 * so one slot index reaches them all. CreateUnit spends currency and asks VS2BattleMain to spawn
 * units, some at once and some through delayed coroutines. Units paid with skill points keep their
 * cost held against the skill cap until they die. Update relies on Time.deltaTime and so expects a
 * call each frame. It adds recovery, clamps both currencies, runs the custom-unit cooldown, and
 * every 0.1 seconds drops dead units to free held points and limit slots.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class VS2PlayerBuilding {
    /// <summary>
    /// Pairs a unit built with skill points with the cost it paid, so that cost can be taken back
    /// out of skillPointHold when the unit dies.
    /// </summary>
    private struct SkillPointHolder {
        public Unit unit;
        public int skillPoint;

        public SkillPointHolder(Unit u, int p) {
            unit = u;
            skillPoint = p;
        }
    }

    #region data init
    public int point = 6;
    public int skillPoint = 6;

    /// <summary>
    /// Skill-point units still alive. skillPointHold is the sum of their costs, plus the costs of
    /// units whose delayed spawn is still pending.
    /// </summary>
    LinkedList<SkillPointHolder> skillPointHolders = new LinkedList<SkillPointHolder>();
    public int skillPointHold;

    /// <summary>
    /// Parallel lists indexed by unit slot; AddUnitInfo appends to each of them so the indices stay
    /// aligned.
    /// </summary>
    public List<VSPlayerUnitInfo> unitInfos = new List<VSPlayerUnitInfo>();
    public List<int> unitBuildPoint = new List<int>();
    public List<int> unitBuildSkillPoint = new List<int>();

    /// <summary>
    /// A limit of 0 means unlimited. The counter includes units whose delayed spawn is scheduled.
    /// The matching LinkedList holds only spawned units and is null for unlimited slots.
    /// </summary>
    public List<int> unitLimitCount = new List<int>();

    List<LinkedList<Unit>> unitLimitCounterList = new List<LinkedList<Unit>>();
    public List<int> unitLimitCounter = new List<int>();

    public List<int> customUnitList = new List<int>();
    public int customUnitCount;

    public float recoverSpeed;
    public float skillRecoverSpeed;

    public int maxPoint = 30;
    public int skillMaxPoint = 30;

    public float captureRecoverSpeedAdd;
    public float captureSkillRecoverSpeedAdd;
    public float buffRecoverSpeedAdd;
    public float buffSkillRecoverSpeedAdd;
    public float techRecoverSpeedAdd;
    public float techSkillRecoverSpeedAdd;
    #endregion
    #region CustomUnit

    CustomUnit _currentCustomUnit = null;
    /// <summary>
    /// The unit on the field if there is one, else the next one in the queue, else 0.
    /// </summary>
    public int currentCustomUnitId {
        get {
            if (_currentCustomUnit != null)
                return _currentCustomUnit.customUnitId;
            else if (customUnitList.Count > 0)
                return customUnitList[0];
            else
                return 0;
        }
    }
    /// <summary>
    /// Queue length, plus one for the unit already on the field.
    /// </summary>
    public int currentCustomUnitCount {
        get {
            if (_currentCustomUnit != null)
                return customUnitList.Count + 1;
            else
                return customUnitList.Count;
        }
    }

    public bool isNoneCustomUnit { get { return (_currentCustomUnit == null) && (customUnitList.Count <= 0); } }
    public bool isCustomUnitReady { get { return customUnitCreateCDTimer <= 0; } }
    public bool isCustomUnitJoined { get { return _currentCustomUnit != null; } }

    /// <summary>
    /// The first custom unit waits 15 seconds after Init and each later one waits 5 seconds. The
    /// timer only runs down while no custom unit is on the field.
    /// </summary>
    private const float customUnitCD = 5f;
    private const float customUnitCDFirst = 15f;
    public float customUnitCreateCDTimer = 0f;
    public float customUnitCreateCDDuration;
    /// <summary>
    /// Fraction of the cooldown still left: 3 seconds left of a 5 second cooldown gives 0.6.
    /// </summary>
    public float custsomUnitRatio { get { return customUnitCreateCDTimer / customUnitCreateCDDuration; } }
    #endregion

    /// <summary>
    /// Fractional recovery carried between frames; Update turns each whole unit of it into one
    /// point.
    /// </summary>
    private float recover = 0f;
    private float skillRecover = 0f;

    private BaseSkill _baseSkill;
    private int _playerId;
    /// <summary>
    /// Multiplies player 1's recovery while any boss is alive.
    /// </summary>
    private float _rocoverScaleOnBoss = 1;

    #region state
    /// <summary>
    /// True only for a limited slot whose counter, pending delayed spawns included, has reached the
    /// limit.
    /// </summary>
    public bool IsLimit(int index) {
        if (unitLimitCount[index] > 0 && unitLimitCounter[index] >= unitLimitCount[index])
            return true;
        else
            return false;
    }

    /// <summary>
    /// A null entry still takes a slot index, with zero cost and no limit, so later slots keep
    /// their indices.
    /// </summary>
    public void AddUnitInfo(VSPlayerUnitInfo unitInfo) {
        if (unitInfo == null) {
            unitInfos.Add(null);
            unitBuildPoint.Add(0);
            unitBuildSkillPoint.Add(0);
            unitLimitCount.Add(0);

            unitLimitCounter.Add(0);
            unitLimitCounterList.Add(null);
            return;
        }

        unitInfos.Add(unitInfo);
        XmlDocument unitDocument = SimpleUnitDefine.GetUnitDoc(unitInfo.name);
        int buildPoint;
        int buildSkillPoint;
        int limitCount;
        // Costs come from VSUnitConfigDefine only when SimpleUnitDefine has a document for the
        // name. Otherwise the slot costs 1 point and no skill points, and has no limit.
        if (unitDocument != null) {
            VSUnitConfig unitConfig = VSUnitConfigDefine.Get(unitInfo.name);
            buildPoint = unitConfig.buildPoint;
            buildSkillPoint = unitConfig.buildSkillPoint;
            limitCount = unitConfig.limitCount;
        }
        else {
            // error
            buildPoint = 1;
            buildSkillPoint = 0;
            limitCount = 0;
            Debug.LogError("Create UnitCreateInfo fail [" + unitInfo.name + "]");
        }
        unitBuildPoint.Add(buildPoint);
        unitBuildSkillPoint.Add(buildSkillPoint);
        unitLimitCount.Add(limitCount);

        unitLimitCounter.Add(0);
        if (limitCount > 0)
            unitLimitCounterList.Add(new LinkedList<Unit>());
        else
            unitLimitCounterList.Add(null);
    }

    /// <summary>
    /// Ids of 0 or less are dropped. customUnitCount keeps the queue length at setup, while
    /// customUnitList shrinks as units are sent.
    /// </summary>
    public void SetCustomUnit(List<int> customUnitInUse) {
        customUnitInUse.ForEach(u => {
            if (u > 0)
                customUnitList.Add(u);
        });
        customUnitCount = customUnitList.Count;
    }

    /// <summary>
    /// Resets both currencies and their carried fractions, and starts the longer first custom-unit
    /// cooldown.
    /// </summary>
    public void Init(int playerId, int initPoint, float recoverSpeed, int initSkillPoint, float skillRecoverSpeed, BaseSkill baseSkill, float rocoverScaleOnBoss = 1) {
        this.recoverSpeed = recoverSpeed;
        this.skillRecoverSpeed = skillRecoverSpeed;
        point = initPoint;
        skillPoint = initSkillPoint;
        recover = 0f;
        skillRecover = 0f;
        this._baseSkill = baseSkill;
        this._playerId = playerId;
        _rocoverScaleOnBoss = rocoverScaleOnBoss;

        customUnitCreateCDDuration = customUnitCreateCDTimer = customUnitCDFirst;
    }
    #endregion

    #region create unit
    /// <summary>
    /// The currency is chosen as in CreateUnit, by the larger of the two costs: 14 points with a
    /// cost of 4 gives 3.
    /// </summary>
    public int MaxBuildCount(int idx) {
        if (unitBuildPoint[idx] > unitBuildSkillPoint[idx])
            return point / unitBuildPoint[idx];
        else
            return skillPoint / unitBuildSkillPoint[idx];
    }

    /// <summary>
    /// Pays with point when buildPoint exceeds buildSkillPoint, else with skillPoint, so ties go to
    /// skill points. With count 1 it returns 1 on success and 0 when short. With a larger count,
    /// the first unit spawns now and step k spawns after 0.2*k seconds. Currency is taken and the
    /// limit counter raised at scheduling time. The return value is the final step, for example 3
    /// for count 3.
    /// </summary>
    public int CreateUnit(int idx, int channelIdx, int count = 1) {
        VS2BattleMain battleEnv = VS2BattleMain.instance;

        if (count == 1) {
            if (unitBuildPoint[idx] > unitBuildSkillPoint[idx]) {
                if (point >= unitBuildPoint[idx]) {
                    point -= unitBuildPoint[idx];
                    Unit createdUnit = battleEnv.CreateUnit(_playerId, unitInfos[idx], channelIdx);
                    if (unitLimitCount[idx] > 0) {
                        unitLimitCounter[idx]++;
                        unitLimitCounterList[idx].AddLast(createdUnit);
                    }
                    return 1;
                }
                return 0;
            }
            else {
                if (skillPoint >= unitBuildSkillPoint[idx]) {
                    skillPoint -= unitBuildSkillPoint[idx];
                    Unit createdUnit = battleEnv.CreateUnit(_playerId, unitInfos[idx], channelIdx);
                    if (unitLimitCount[idx] > 0) {
                        unitLimitCounter[idx]++;
                        unitLimitCounterList[idx].AddLast(createdUnit);
                    }
                    // Skill-point units keep their cost held until Update sees them dead.
                    skillPointHolders.AddLast(new SkillPointHolder(createdUnit, unitBuildSkillPoint[idx]));
                    skillPointHold += unitBuildSkillPoint[idx];
                    return 1;
                }
                return 0;
            }
        }

        count--;
        if (unitBuildPoint[idx] > unitBuildSkillPoint[idx]) {
            if (point >= unitBuildPoint[idx]) {
                point -= unitBuildPoint[idx];
                Unit createdUnit = battleEnv.CreateUnit(_playerId, unitInfos[idx], channelIdx);
                if (unitLimitCount[idx] > 0) {
                    unitLimitCounter[idx]++;
                    unitLimitCounterList[idx].AddLast(createdUnit);
                }
            }
        }
        else {
            if (skillPoint >= unitBuildSkillPoint[idx]) {
                skillPoint -= unitBuildSkillPoint[idx];
                Unit createdUnit = battleEnv.CreateUnit(_playerId, unitInfos[idx], channelIdx);
                if (unitLimitCount[idx] > 0) {
                    unitLimitCounter[idx]++;
                    unitLimitCounterList[idx].AddLast(createdUnit);
                }
                skillPointHolders.AddLast(new SkillPointHolder(createdUnit, unitBuildSkillPoint[idx]));
                skillPointHold += unitBuildSkillPoint[idx];

            }
        }

        int k = 1;
        while (count > 0) {
            if (unitBuildPoint[idx] > unitBuildSkillPoint[idx]) {
                if (point >= unitBuildPoint[idx]) {
                    point -= unitBuildPoint[idx];
                    if (unitLimitCount[idx] > 0)
                        unitLimitCounter[idx]++;
                    // The coroutine runs on VS2BattleMain because this class is not a
                    // MonoBehaviour. A skill cost of 0 tells _CreateLater that the unit was paid
                    // with points.
                    VS2BattleMain.instance.StartCoroutine(_CreateLater(0.2f * k, idx, channelIdx, 0));
                }
            }
            else {
                if (skillPoint >= unitBuildSkillPoint[idx]) {
                    skillPoint -= unitBuildSkillPoint[idx];
                    // The cost is held now, at scheduling time; _CreateLater adds the holder later
                    // without adding to the hold again.
                    skillPointHold += unitBuildSkillPoint[idx];
                    if (unitLimitCount[idx] > 0)
                        unitLimitCounter[idx]++;
                    VS2BattleMain.instance.StartCoroutine(_CreateLater(0.2f * k, idx, channelIdx, unitBuildSkillPoint[idx]));
                }
            }
            --count;
            ++k;
        }

        return k;
    }

    public void CreateCustomUnit(int channelIdx) {
        // no custom unit
        if (customUnitList.Count <= 0)
            return;

        // not yet recover
        if (!isCustomUnitReady)
            return;

        // avoid perfectly click twice in the same frame ... 
        if (_currentCustomUnit != null)
            return;

        VS2BattleMain battleEnv = VS2BattleMain.instance;

        // The front of the queue is sent. The shorter cooldown is set here but only counts down
        // once no custom unit is on the field.
        int unitId = customUnitList[0];
        customUnitList.RemoveAt(0);
        _currentCustomUnit = battleEnv.CreateCustomUnit(_playerId, unitId, channelIdx);
        customUnitCreateCDDuration = customUnitCreateCDTimer = customUnitCD;
    }

    /// <summary>
    /// Spawns a scheduled unit after the delay. The limit counter and skillPointHold were already
    /// raised when it was scheduled, so this only records the unit for the cleanup in Update.
    /// </summary>
    IEnumerator _CreateLater(float time, int idx, int way, int skillPointCost) {
        VS2BattleMain battleEnv = VS2BattleMain.instance;
        yield return new WaitForSeconds(time);

        if (skillPointCost > 0) {
            Unit createdUnit = battleEnv.CreateUnit(_playerId, unitInfos[idx], way);
            if (unitLimitCount[idx] > 0)
                unitLimitCounterList[idx].AddLast(createdUnit);

            skillPointHolders.AddLast(new SkillPointHolder(createdUnit, skillPointCost));
        }
        else {
            Unit createdUnit = battleEnv.CreateUnit(_playerId, unitInfos[idx], way);
            if (unitLimitCount[idx] > 0)
                unitLimitCounterList[idx].AddLast(createdUnit);
        }
    }
    #endregion

    #region recover
    public float realRecoverSpeed { get { return recoverSpeed + captureRecoverSpeedAdd + techRecoverSpeedAdd + buffRecoverSpeedAdd; } }
    public float realSkillRecoverSpeed { get { return skillRecoverSpeed + captureSkillRecoverSpeedAdd + techSkillRecoverSpeedAdd + buffSkillRecoverSpeedAdd; } }

    public void Update() {
        // Nothing recovers or counts down while the battle is stopped.
        if (VS2BattleMain.instance.isGameStop)
            return;

        // adjust by boss
        if ((_playerId == 1) && (VSUnitAI_Boss.bossCount > 0)) {
            recover += realRecoverSpeed * _rocoverScaleOnBoss * Time.deltaTime;
            skillRecover += realSkillRecoverSpeed * _rocoverScaleOnBoss * Time.deltaTime;
        }
        else {
            recover += realRecoverSpeed * Time.deltaTime;
            skillRecover += realSkillRecoverSpeed * Time.deltaTime;
        }

        // Whole points move out of the carry: a recover of 2.5 gives two points and leaves 0.5,
        // while exactly 1.0 waits for a later frame.
        while (recover > 1) {
            point++;
            recover--;
        }
        while (skillRecover > 1) {
            skillPoint++;
            skillRecover--;
        }

        if (point > maxPoint)
            point = maxPoint;

        // Held skill points count toward the cap: with skillMaxPoint 30 and 12 held, skillPoint is
        // cut to 18.
        if (skillPoint + skillPointHold > skillMaxPoint)
            skillPoint = skillMaxPoint - skillPointHold;

        if (_currentCustomUnit == null) {
            _currentCustomUnit = null;

            customUnitCreateCDTimer -= Time.deltaTime;
            if (customUnitCreateCDTimer < 0)
                customUnitCreateCDTimer = 0;
        }

        // Dead units are swept every 0.1 seconds; the timer starts at 0, so the first call sweeps.
        _updateTimer -= Time.deltaTime;
        if (_updateTimer < 0) {
            _updateTimer = 0.1f;
            #region check limit counter
            {
                var node = skillPointHolders.First;
                var nextNode = node;
                while (node != null) {
                    // Next is read before Remove because a removed LinkedListNode no longer links
                    // into the list.
                    nextNode = node.Next;
                    if (node.Value.unit == null || node.Value.unit.isDie) {
                        // A destroyed or dead unit gives its held cost back to the skill cap.
                        skillPointHold -= node.Value.skillPoint;
                        skillPointHolders.Remove(node);
                    }

                    node = nextNode;
                }
            }

            for (int i = 0; i < unitLimitCounterList.Count; ++i) {
                var list = unitLimitCounterList[i];
                if (list == null)
                    continue;
                var node = list.First;
                var nextNode = node;
                while (node != null) {
                    nextNode = node.Next;
                    if (node.Value == null || node.Value.isDie) {
                        // Frees one limit slot for each destroyed or dead unit.
                        --unitLimitCounter[i];
                        list.Remove(node);
                    }
                    node = nextNode;
                }
            }
            #endregion
        }
    }
    private float _updateTimer = 0;
    #endregion

    /// <summary>
    /// Adds points outside recovery, capped at maxPoint like recovered points.
    /// </summary>
    public void AddPoint(int pointAdd) {
        point += pointAdd;
        if (point > maxPoint)
            point = maxPoint;
    }
}
