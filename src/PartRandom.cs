/*
 * Builds random part data from the drop tables in PartDefine. Each overload fills in whatever the
 * caller leaves open (a random fragment type, a part name drawn from that type's table, a random
 * quality) and hands off to CreatePart(string, int). That method spends quality-based points on
 * weighted drops of characteristics and skills, and records how lucky the rolls were in valueRate.
 * CreatePartQ0 skips the drops and returns a quality 0 part with valueRate 1.
 */
using System;
using System.Xml;

using UnityEngine;
using UnityEngine.UI;

using CibaExtend;
using CibaAction;

public class PartRandom {
    public static PartData CreatePartLowMF() {
        PartFragmentType ft = PartFragmentTypeHelper.Random();
        var partName = PartDefine.weFragmentRandom[ft].Get();
        int quality = PartQuality.RandomLowMF();
        return CreatePart(partName, quality);
    }
    public static PartData CreatePart() {
        PartFragmentType ft = PartFragmentTypeHelper.Random();
        var partName = PartDefine.weFragmentRandom[ft].Get();
        int quality = PartQuality.Random();
        return CreatePart(partName, quality);
    }
    public static PartData CreatePart(int q) {
        PartFragmentType ft = PartFragmentTypeHelper.Random();
        var partName = PartDefine.weFragmentRandom[ft].Get();
        return CreatePart(partName, q);
    }
    public static PartData CreatePartHighQuality() {
        PartFragmentType ft = PartFragmentTypeHelper.Random();
        var partName = PartDefine.weFragmentRandom[ft].Get();
        int quality = PartQuality.RandomHighQuality();
        return CreatePart(partName, quality);
    }
    public static PartData CreatePart(PartFragmentType ft) {
        var partName = PartDefine.weFragmentRandom[ft].Get();
        int quality = PartQuality.Random();
        return CreatePart(partName, quality);
    }
    public static PartData CreatePart(PartFragmentType ft, int quality) {
        var partName = PartDefine.weFragmentRandom[ft].Get();
        return CreatePart(partName, quality);
    }

    public static PartData CreatePartQ0(string partName) {
        if(false == PartDefine.Exists(partName)) {
            Debug.LogError("partDefine is not exists: " + partName);
            return null;
        }
        PartData part = new PartData();
        part.quality = 0;
        part.name = partName;
        part.id = 0;
        part.level = 1;
        part.star = 0;
        part.sub = PartDefine.GetSub(partName);
        part.installOn = 0;
        part.valueRate = 1f;
        return part;
    }
    /// <summary>
    /// Returns null, with a logged error, when the name is unknown, the part has no drop node, or a
    /// round finds no eligible drop; any rolls already made are discarded.
    /// </summary>
    public static PartData CreatePart(string partName, int quality) {
        if(false == PartDefine.Exists(partName)) {
            Debug.LogError("partDefine is not exists: " + partName);
            return null;
        }
        PartData part = new PartData();
        part.quality = quality;
        part.name = partName;
        part.id = 0;
        part.level = 1;
        part.star = 0;
        part.sub = PartDefine.GetSub(partName);
        part.installOn = 0;
        // Quality indexes this table, so it must be 0 to 4. Quality 3, for example, gives 6 points
        // to spend.
        int[] aValue = { 0, 2, 4, 6, 8 };
        int dropPoint = aValue[quality];
        int dropPointCopy = dropPoint;

        float factorQuality = 0f;

        XmlElement nodeDrop = PartDefine.GetDropNode(partName);
        if(null == nodeDrop) {
            Debug.LogError("[_CreatePart] not found in " + partName);
            return null;
        }
        CibaWeightEvent<XmlElement> chanceEvents = new CibaWeightEvent<XmlElement>();
        // Each round rebuilds the candidates. A child qualifies when its point cost fits the
        // points left and its condition is at most the quality; a skill the part already has is
        // skipped, so no skill drops twice.
        while(dropPointCopy > 0) {
            chanceEvents.Clear();
            foreach(XmlElement child in nodeDrop.ChildNodes) {
                int point = child.ReadAttrInt("point", 1);
                int condition = child.ReadAttrInt("condition", 1);
                float weight = child.ReadAttrFloat("weight", 1f);
                string type = child.ReadAttrStr("type", string.Empty);
                if(type == "skill" && part.skillList.FindIndex(s => s.name == child.Name) >= 0) {
                    continue;
                }
                if(dropPointCopy >= point && quality >= condition) {
                    chanceEvents.AddEvent(child, weight);
                }
            }
            if(chanceEvents.Count == 0) {
                Debug.LogError("[_CreatePart] no valid drop found " + partName + "-" + dropPoint + "-" + dropPointCopy);
                return null;
            }

            XmlElement valueNode = chanceEvents.Get();
            string type2 = valueNode.ReadAttrStr("type", string.Empty);
            int point2 = valueNode.ReadAttrInt("point", 1);

            if(type2 == "char")
            {
                float valueBase = valueNode.ReadAttrFloat("base", 0f);
                float valueLevelUpAdd = valueNode.ReadAttrFloat("levelUpAdd", 0f);
                float valueStarUpAdd = valueNode.ReadAttrFloat("starUpAdd", 0f);
                CharScope scope = valueNode.ReadAttrEnum<CharScope>("scope", CharScope.Self);
                string targetName0 = valueNode.ReadAttrStr("targetName", null);
                string targetAttr = valueNode.ReadAttrStr("targetAttr", null);

                int clIndex = part.charList.FindIndex(c => c.type.ToString() == valueNode.Name);

                CharType charType = (CharType)Enum.Parse(typeof(CharType), valueNode.Name);

                // One random factor scales the base, level-up and star-up gains together, with the
                // last two rounded to two decimals. It is also weighted by the drop's points and
                // added into factorQuality.
                float factorRandom = CibaRandom.Range(0.75f, 1.25f);
                valueBase = CharTypeValueHelper.Factor(charType, valueBase, factorRandom);
                valueLevelUpAdd = Mathf.RoundToInt(valueLevelUpAdd * factorRandom * 100f) / 100f;
                valueStarUpAdd = Mathf.RoundToInt(valueStarUpAdd * factorRandom * 100f) / 100f;

                factorQuality += point2 * factorRandom;

                // Types at or beyond Untouchable always get a new entry, while other types add
                // onto an existing entry of the same type. The copy is written back so the sum
                // persists even if Characteristic is a value type.
                if(charType >= CharType.Untouchable || clIndex == -1) {
                    Characteristic charAdd = new Characteristic(null, charType, valueBase,
                        valueLevelUpAdd, valueStarUpAdd, scope, string.Empty, targetName0, targetAttr);
                    part.charList.Add(charAdd);
                }
                else {
                    Characteristic charAdd = part.charList[clIndex];
                    charAdd.valueBase += valueBase;
                    charAdd.valueLevelUpAdd += valueLevelUpAdd;
                    charAdd.valueStarUpAdd += valueStarUpAdd;
                    part.charList[clIndex] = charAdd;
                }
            }
            else if(type2 == "skill")
            {
                // Skills count at their full point cost, as if rolled with factor 1.
                factorQuality += point2;
                int levelAdd = valueNode.ReadAttrInt("levelAdd", 0);
                int starAdd = valueNode.ReadAttrInt("starAdd", 0);
                part.skillList.Add(new SkillData() { name = valueNode.Name, levelAdd = levelAdd, starAdd = starAdd});
            }
            
            // Points are spent for every picked drop, including a type that is neither char nor
            // skill and so adds nothing to the part.
            dropPointCopy -= point2;
        }
        // calc valueRate
        if(dropPoint == 0)
        {
            factorQuality = 1f;
        } else
        {
            // Average factor per point, rounded to two decimals: with 4 points, a 2-point char
            // rolled at 1.1 plus a 2-point skill gives (2.2 + 2) / 4 = 1.05.
            factorQuality = Mathf.Round(factorQuality / dropPoint * 100f) / 100f;
        }
        part.valueRate = factorQuality;
        return part;
    }
}
