/*
 * Tracks blueprint research progress. researchItems holds the player's saved blueprint counts and
 * completion flags, and researchCondition holds the read-only definitions (required count,
 * genericType, draw weight prob) loaded from an asset. Load must run before Check, because Load
 * fills both dictionaries and migrates the older integer-per-name save into the item format. Check
 * then reconciles items with definitions and with VSWorldData.fleet in both directions. Add, Cost
 * and Complete change items in memory only, so callers persist them through Save. The
 * RandomBlueprint family picks a name by prob weight and wraps it in a RandomRewardInfo whose
 * display text GenInfo builds from localization.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class VSResearch
{

    public CibaXmlDictionary_Item<VSResearchCondition> researchCondition;
    public CibaXmlDictionary_Item<VSResearchItem> researchItems;

    /// <summary>
    /// The old integer save format stores this value for a finished research instead of a blueprint
    /// count; Load converts it to isComplete.
    /// </summary>
    public const int stateComplete = 99999;

    public VSResearchCondition GetResearchCondition(string name)
    {
        return researchCondition[name];
    }

    public bool CheckResearchExists(string name)
    {
        return researchCondition.ContainsKey(name);
    }

    /// <summary>
    /// Returns the stored blueprint count, not the amount still needed.
    /// </summary>
    public int this[string name]
    {
        get
        {
            return researchItems[name].blueprintCount;
        }
    }

    public bool IsResearchComplete(string name)
    {
        return researchItems[name].isComplete;
    }

    /// <summary>
    /// Ready means enough blueprints are collected, e.g. 120 against a required count of 100. It
    /// does not look at isComplete, so a finished research can still report ready.
    /// </summary>
    public bool IsResearchReady(string name)
    {
        return researchItems[name].blueprintCount >= researchCondition[name].count;
    }
    /// <summary>
    /// True as soon as any unfinished item has a definition and has reached its required count.
    /// Items with no matching definition are skipped rather than looked up.
    /// </summary>
    public bool HasReady()
    {
        foreach (var pair in researchItems)
        {
            if (pair.Value.isComplete == false && researchCondition.ContainsKey(pair.Key) && pair.Value.blueprintCount >= researchCondition[pair.Key].count)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the same test as HasReady() but only for one genericType. unitType only matters when
    /// type is Unit; then the unit's defence type is read from its unit document by name.
    /// </summary>
    public bool HasReady(GenericType type, DefenceType unitType)
    {
        foreach (var pair in researchItems)
        {
            if (pair.Value.isComplete == false && researchCondition.ContainsKey(pair.Key) && pair.Value.blueprintCount >= researchCondition[pair.Key].count && researchCondition[pair.Key].genericType == type)
            {
                if (type != GenericType.Unit)//不是单位，直接返回真
                {
                    return true;
                }
                else//是兵的话，返回兵的类型是否。
                {
                    DefenceType curType = SimpleUnitDefine.GetDefenceType(SimpleUnitDefine.GetUnitDoc(pair.Key));
                    if (curType == unitType)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the localized completed text, otherwise collected/required, e.g. 37/100.
    /// </summary>
    public string GetResearchProgress(string name)
    {
        if (IsResearchComplete(name))
        {
            return CibaLocalization.GetUI("ResearchComplete");
        }
        return researchItems[name].blueprintCount + "/" + researchCondition[name].count;
    }

    /// <summary>
    /// Reads the current save first so migrated values merge into it instead of replacing it.
    /// </summary>
    public void Load()
    {
        researchItems = DataUtils.LoadDataFromSave<CibaXmlDictionary_Item<VSResearchItem>>("VSResearch2", true);
        bool isNewFile = false;
        // isNewFile is set but never read. The merged data is written to "VSResearch2" before
        // the old file is deleted.
        if (DataUtils.ExistsFileInSave("VSResearch"))//有旧存档，需要转换一下
        {
            isNewFile = true;
            // The old format maps each name to one int. stateComplete marks it finished, and a
            // positive number is added as blueprints on top of any count already in the new save.
            // Zero or negative entries are dropped.
            var oldData = DataUtils.LoadDataFromSave<CibaXmlDictionary_ContentInt>("VSResearch", true);
            //先处理完成的
            foreach (var pair in oldData)
            {
                if (pair.Value == stateComplete)
                {
                    if (researchItems.ContainsKey(pair.Key))
                    {
                        researchItems[pair.Key].isComplete = true;
                    }
                    else
                    {
                        // Names found only in the old save get a fresh item even if no definition
                        // exists for them, because definitions are not loaded yet at this point.
                        VSResearchItem researchItem = new VSResearchItem() { name = pair.Key, isComplete = true, blueprintCount = 0 };
                        researchItems.Add(pair.Key, researchItem);
                    }
                }
                else
                {
                    if (pair.Value > 0)
                    {
                        if (researchItems.ContainsKey(pair.Key))
                        {
                            researchItems[pair.Key].blueprintCount += pair.Value;
                        }
                        else
                        {
                            VSResearchItem researchItem = new VSResearchItem() { name = pair.Key, isComplete = false, blueprintCount = pair.Value };
                            researchItems.Add(pair.Key, researchItem);
                        }
                    }
                }

            }

            Save();
            DataUtils.DeleteFileInSave("VSResearch");
        }

        // Definitions load after the migration, so the migration above never checks names against
        // them.
        researchCondition = DataUtils.LoadDataFromAsset<CibaXmlDictionary_Item<VSResearchCondition>>("Data/Define/VSResearchDefine", true);
    }

    /// <summary>
    /// Call after Load and after the fleet is loaded. It works in three passes and saves only what
    /// changed.
    /// </summary>
    public void Check()
    {
        bool isNeedSave = false;
        foreach (var pair in researchCondition)//检查里面有没有，没有就添加。
        {
            if (!researchItems.ContainsKey(pair.Key))
            {
                isNeedSave = true;
                VSResearchItem researchItem = new VSResearchItem() { name = pair.Key, isComplete = false, blueprintCount = 0 };
                researchItems.Add(pair.Key, researchItem);
            }
        }


        List<string> needUnlock = new List<string>();
        // The second pass marks research complete when the fleet already owns the matching unit,
        // turret or skill, so ownership gained elsewhere shows up here. Items without a definition
        // are skipped.
        foreach (var pair in researchItems)
        {
            if (!researchCondition.ContainsKey(pair.Key))
            {
                continue;
            }
            GenericType type = researchCondition[pair.Key].genericType;
            if (type == GenericType.Unit)
            {
                if (VSWorldData.fleet.GetUnitInfo(pair.Key) != null)
                {
                    //发现
                    pair.Value.isComplete = true;
                    isNeedSave = true;
                }
            }
            else if (type == GenericType.Turret)
            {
                if (VSWorldData.fleet.HasTurret(pair.Key))
                {
                    pair.Value.isComplete = true;
                    isNeedSave = true;
                }
            }
            else if (type == GenericType.BaseSkill)
            {
                if (VSWorldData.fleet.HasSkill(pair.Key))
                {
                    pair.Value.isComplete = true;
                    isNeedSave = true;
                }


            }


        }

        bool isNeedSaveFleet = false;
        // The third pass goes the other way and unlocks in the fleet anything marked complete but
        // not owned. It walks the global VSWorldData.reserach instance, which is this object when
        // called from VSWorldData.Load.
        foreach (var pair in VSWorldData.reserach.researchItems)
        {
            if(pair.Value.isComplete)
            {
                if (!researchCondition.ContainsKey(pair.Key))
                {
                    continue;
                }
                GenericType type = researchCondition[pair.Key].genericType;
                if (type == GenericType.Unit)
                {
                    if (VSWorldData.fleet.GetUnitInfo(pair.Key) == null)
                    {
                        //解锁
                        VSWorldData.fleet.UnlockUnit(pair.Key);
                        isNeedSaveFleet = true;
                    }
                }
                else if (type == GenericType.Turret)
                {
                    if (!VSWorldData.fleet.HasTurret(pair.Key))
                    {
                        //解锁
                        VSWorldData.fleet.UnlockTurret(pair.Key);
                        isNeedSaveFleet = true;
                    }
                }
                else if (type == GenericType.BaseSkill)
                {
                    if (!VSWorldData.fleet.HasSkill(pair.Key))
                    {
                        //解锁
                        VSWorldData.fleet.UnlockSkill(pair.Key);
                        isNeedSaveFleet = true;
                    }
                }
            }
        }

        // Fleet and research are saved separately, each only if its own pass changed something.
        if(isNeedSaveFleet)
        {
            VSWorldData.fleet.Save();
        }
        if(isNeedSave)
        {
            this.Save();
        }

    }

    /// <summary>
    /// Does not check readiness. It marks the research finished and spends the required count,
    /// clamping at zero: 130 blueprints against 100 leaves 30, and 80 leaves 0.
    /// </summary>
    public void Complete(string researchName)
    {
        researchItems[researchName].isComplete = true;
        researchItems[researchName].blueprintCount -= researchCondition[researchName].count;
        if (researchItems[researchName].blueprintCount < 0)
        {
            researchItems[researchName].blueprintCount = 0;
        }
    }

    public void Add(string researchName, int count)
    {
        researchItems[researchName].blueprintCount += count;
    }

    /// <summary>
    /// Subtracts with no clamp; Complete is the only method here that floors the count at zero.
    /// </summary>
    public void Cost(string researchName, int count)
    {
        researchItems[researchName].blueprintCount -= count;
    }

    /// <summary>
    /// Value type for one blueprint reward. Merge and Add change this copy and return it, so
    /// callers must keep the returned value.
    /// </summary>
    public struct RandomRewardInfo
    {
        public string name;
        public Sprite image;
        public string desc;
        public string descStr;
        public int count;
        public int countLevel;


        /// <summary>
        /// A reward with a count of zero counts as bad.
        /// </summary>
        public bool isBad
        {
            get
            {
                return count == 0;
            }
        }

        /// <summary>
        /// Must run after name and count are set, and needs name in researchCondition. It picks an
        /// icon and a localized name by genericType and builds both texts from them. descStr is
        /// formatted before desc is overwritten with the title, so swapping the last two lines
        /// would feed the title into descStr. For a genericType outside the three handled, image
        /// stays null and no localized name is looked up.
        /// </summary>
        public void GenInfo(VSResearch r)
        {
            GenericType type = r.researchCondition[name].genericType;
            this.image = null;
            this.desc = string.Empty;

            if (type == GenericType.Unit)
            {
                System.Xml.XmlDocument doc = SimpleUnitDefine.GetUnitDoc(name);
                string typeStr = SimpleUnitDefine.GetDefenceType(doc).ToString();
                string iconUrl = "GUI/BlueprintIcon/" + typeStr;
                this.image = Resources.Load<Sprite>(iconUrl);
                this.desc = CibaLocalization.GetCore("UnitAgent", name);
            }
            else if (type == GenericType.Turret)
            {
                string iconUrl = "GUI/BlueprintIcon/Turret";

                this.image = Resources.Load<Sprite>(iconUrl);
                this.desc = CibaLocalization.GetCore("Unit", name);
            }
            else if (type == GenericType.BaseSkill)
            {
                string iconUrl = "GUI/BlueprintIcon/Skill";

                this.image = Resources.Load<Sprite>(iconUrl);
                this.desc = CibaLocalization.GetCore("Skill", name);
            }
            this.descStr = CibaLocalization.Format(0, "Default","BlueprintString", this.desc, this.count);
            this.desc = CibaLocalization.Format(0, "Default", "BlueprintTitle", this.desc, this.count);
        }

        /// <summary>
        /// Adds the counts only when both rewards have the same name; otherwise this reward is
        /// returned unchanged.
        /// </summary>
        public RandomRewardInfo Merge(RandomRewardInfo other, VSResearch r)
        {
            if (this.name == other.name)
            {
                this.count += other.count;
                GenInfo(r);
            }
            return this;
        }

        public RandomRewardInfo Add(int c , VSResearch r)
        {
            this.count += c;
            GenInfo(r);
            return this;
        }

        /// <summary>
        /// Shows the doubled amount with the bonus, e.g. a count of 20 gives 40(+20). It does not
        /// change count.
        /// </summary>
        public string GetDoubleRewardDesc(VSResearch r)
        {
            GenericType type = r.researchCondition[name].genericType;
            string desc = string.Empty;
            if (type == GenericType.Unit)
            {
                desc = CibaLocalization.GetCore("UnitAgent", name);
            }
            else if (type == GenericType.Turret)
            {
                desc = CibaLocalization.GetCore("Unit", name);
            }
            else if (type == GenericType.BaseSkill)
            {
                desc = CibaLocalization.GetCore("Skill", name);
            }
            return CibaLocalization.Format(0, "Default", "BlueprintTitle", desc, (2 * count).ToString() + "(+" + count + ")");
        }
    }
    /// <summary>
    /// Draws a name from all definitions weighted by prob, including research already completed. A
    /// countLevel of 0 becomes a random level from 1 to 3, because Unity's integer Random.Range
    /// excludes its upper bound. Level 3 gives 55 to 64 blueprints, level 2 gives 35 to 44, and any
    /// other level gives 15 to 24.
    /// </summary>
    public RandomRewardInfo RandomBlueprint(int countLevel)
    {
        RandomRewardInfo re = new RandomRewardInfo();

        CibaWeightEvent<string> e = new CibaWeightEvent<string>(); 
        foreach (var pair in researchCondition)
        {
            e.AddEvent(pair.Key, pair.Value.prob);
        }


        re.name = e.Get();

        if(countLevel == 0)
            countLevel = UnityEngine.Random.Range(1, 4);

        re.count = 0;
        if (countLevel == 3)
        {

            re.count = UnityEngine.Random.Range(55, 65);
        }
        else if (countLevel == 2)
        {
            re.count = UnityEngine.Random.Range(35, 45);
        }
        else
        {
            re.count = UnityEngine.Random.Range(15, 25);
        }
        re.GenInfo(this);

        return re;
    }

    /// <summary>
    /// Same weighted draw as RandomBlueprint, with the count supplied by the caller.
    /// </summary>
    public RandomRewardInfo RandomBlueprintByCount(int count)
    {

        RandomRewardInfo re = new RandomRewardInfo();

        CibaWeightEvent<string> e = new CibaWeightEvent<string>();
        foreach (var pair in researchCondition)
        {
            e.AddEvent(pair.Key, pair.Value.prob);
        }

        re.name = e.Get();
        re.count = count;

        re.GenInfo(this);

        return re;
    }


    /// <summary>
    /// Steps through definitions in enumeration order instead of drawing. With five definitions and
    /// curItem third, the fourth is returned, and after the last it wraps to the first. If curItem
    /// is not found, keyIndex ends at the count, so the modulo gives 1 and the second definition is
    /// returned. An empty curItem uses the weighted draw.
    /// </summary>
    public RandomRewardInfo RandomBlueprintForShop(int count, string curItem)
    {
        if(curItem == string.Empty)
        {
            return RandomBlueprintByCount(count);
        }

        int keyIndex = 0;
        //找出curItem的序号
        foreach (var pair in researchCondition)
        {
            if(pair.Key == curItem)
            {
                break;
            }
            keyIndex++;
        }

        //下一个图纸
        keyIndex = (keyIndex + 1) % researchCondition.Count;

        int i = 0;
        foreach (var pair in researchCondition)
        {
            if (keyIndex == i)
            {
                RandomRewardInfo re = new RandomRewardInfo();
                re.name = pair.Key;
                re.count = count;
                re.GenInfo(this);
                return re;
            }
            i++;
        }

        return RandomBlueprintByCount(count);
    }


    /// <summary>
    /// Fixed reward of 100 blueprints for a named research, with no draw.
    /// </summary>
    public RandomRewardInfo SpeciallBlueprint(string name)
    {

        RandomRewardInfo re = new RandomRewardInfo();
        re.name = name;
        re.count = 100;

        re.GenInfo(this);

        return re;
    }

    /// <summary>
    /// Draws from researchItems rather than from definitions, weighted by each definition's prob.
    /// With specifyType set, only names of that genericType take part. The count is fixed at 100.
    /// </summary>
    public RandomRewardInfo RandomUnlock(bool specifyType = false, GenericType type = GenericType.Unit)
    {

        RandomRewardInfo re = new RandomRewardInfo();

        CibaWeightEvent<string> e = new CibaWeightEvent<string>();
        foreach (var pair in researchItems)
        {
            if(specifyType && researchCondition[pair.Key].genericType != type)
                continue;
            e.AddEvent(pair.Key, researchCondition[pair.Key].prob);
        }


        re.name = e.Get();
        re.count = 100;

        re.GenInfo(this);

        return re;
    }
    public RandomRewardInfo SpecialUnlock(string name)
    {

        RandomRewardInfo re = new RandomRewardInfo();
        re.name = name;
        re.count = 100;
        re.GenInfo(this);
        return re;
    }


    public void ConditionCheck()
    {
    }

    /// <summary>
    /// Writes only researchItems; definitions come from the asset and are never saved.
    /// </summary>
    public void Save()
    {
        DataUtils.SaveDataToSave<CibaXmlDictionary_Item<VSResearchItem>>(researchItems, "VSResearch2");
    }
}
