/*
 * Describes the skills a part carries and turns them into display text. SkillInfo pairs a skill
 * name with an IPartLevel and adds item and personality bonuses to its level and star. ToInfoText
 * and ToCDText read the skill's XML definition through SkillDefine.GetSkillInfo and scale its base
 * attributes by those totals. ToInfoText then passes the values to CibaLocalization as named
 * format arguments. SkillInfoList collects SkillInfo entries for one part from XML or from
 * SkillData, and LoadChar must run after loading because it only visits entries already in the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class SkillInfo
{
	public string name;
	public IPartLevel part;
	public int levelAdd;    //物品额外附加的等级
	public int levelCharAdd;//个性化额外附加的等级
	public int starAdd;     //物品额外附加的星级
	public int starCharAdd;  //个性化额外附加的星级
	public float cdReducePercentChar;  //个性附加的cd减免比例
    public SkillAttrCharGain attrCharGain;//特质附加的属性增幅

    /// <summary>
    /// Only the item bonuses are set here. levelCharAdd, starCharAdd, cdReducePercentChar and
    /// attrCharGain stay at zero or null until set from outside; LoadChar passes each entry to
    /// part.charList.GetCharSkillGain.
    /// </summary>
    public SkillInfo(string name, IPartLevel part, int levelAdd, int starAdd)
	{
		this.name = name;
		this.part = part;
		this.levelAdd = levelAdd;
		this.starAdd = starAdd;
	}

	/// <summary>
	/// These totals feed every scaling formula below; for example, part.star 1 plus starAdd 1 plus
	/// starCharAdd 0 gives star 2.
	/// </summary>
	public int star => part.star + starAdd + starCharAdd;

	public int level => part.level + levelAdd + levelCharAdd;


	/// <summary>
	/// Builds the description: an optional coloured name line, then the localized SkillDesc
	/// template. The template is filled from descArgs, whose keys are XML attribute names or the s_
	/// extras added below.
	/// </summary>
	public string ToInfoText(bool showName = true)
	{
		string scriptName;

		XmlElement skillNode = null;
		XmlElement skillBaseAttrNode = null;
		XmlElement skillLevelUpAddNode = null;
		XmlElement skillStarUpAddNode = null;
		SkillDefine.GetSkillInfo(this.name, out skillNode, out skillBaseAttrNode, out skillLevelUpAddNode, out skillStarUpAddNode, out scriptName);
		
		Dictionary<string, string> descArgs = new Dictionary<string, string>();
		// Runtime arguments for greed payout, AoE radius, penetration and dodge come from the live
		// Unit and Weapon, and only when part.part is set and is a SimpleUnit.
		if (this.part.part != null && this.part.part.partType == PartType.SimpleUnit)
        {
			Unit unit = this.part.part.GetComponent<Unit>();
			Weapon weapon = this.part.part.GetComponent<Weapon>();
            if (weapon && weapon.attackInfo.greed)
            {
				string value;
				// The tech bonus is appended in green only when it is nonzero.
				if (VSGlobalBattle.greedTechMoneyAdd == 0)
				{
					value = $"{VSGlobalBattle.GetGreedMoney(unit.level)}";
				}
				else
				{
					value = $"{VSGlobalBattle.GetGreedMoney(part.level)}%(<color=#00ff00ff>{CibaLocalization.Get("Tech")}+{VSGlobalBattle.greedTechMoneyAdd}%</color>)";
				}
                descArgs.Add("s_greedMoney", value);

                if (VSGlobalBattle.greedTechProbAdd == 0) {
					value = $"{VSGlobalBattle.GetGreedProb(true)}%";
				}
				else
				{
					value = $"{VSGlobalBattle.GetGreedProb(true)}%(<color=#00ff00ff>{CibaLocalization.Get("Tech")}+{VSGlobalBattle.greedTechProbAdd}%</color>)";
				}
                descArgs.Add("s_greedProb", value);
                
            }
            if (weapon && weapon.attackInfo.aoeRadius > 0)
            {
                descArgs.Add("s_aoeRadius", weapon.attackInfo.aoeRadius.ToString());
            }
            if (weapon && weapon.attackInfo.defencePenetration > 0)
            {
                descArgs.Add("s_defencePenetration", weapon.attackInfo.defencePenetration.ToString());
            }
            if (unit.dodge > 0)
            {
                // dodgeAdd is appended as a green (+n%) note only when it is positive.
                string dodgeText = this.F2(unit.dodge) + "%" + ((unit.mainInfo.dodgeAdd > 0f) ? string.Format("<color=#00ff00ff>(+{0}%)</color>", this.F2(unit.mainInfo.dodgeAdd)) : string.Empty);
                descArgs.Add("s_dodgeProb", dodgeText);
            }
        }
		
		// skillBaseAttrNode holds base values; skillLevelUpAddNode is added per level above 1 and
		// skillStarUpAddNode per star.
		foreach (XmlAttribute attr in skillBaseAttrNode.Attributes)
		{
			// type_ attributes say how another attribute is formatted; they are read below through
			// ReadAttrStr and never become template arguments themselves.
			if (attr.Name.StartsWith("type_"))
			{
				continue;
			}

			if (attr.Name == "cooldown")
			{
				// Level counts from 1 and star from 0. Example: base 10, per-level 0.5 at level 3,
				// and per-star 1 at star 2 gives 10 - 1 - 2 = 7; cdReducePercentChar 20 then
				// removes 1.4 and the text shows 5.6(1.4).
				float cooldown = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture) - VSUtils.ReadAttrFloat(skillLevelUpAddNode, "cooldown", 0f) * (this.level - 1) - VSUtils.ReadAttrFloat(skillStarUpAddNode, "cooldown", 0f) * (float)this.star;

				float cdReduce = this.cdReducePercentChar / 100 * cooldown;
				// Here the 0.2 floor applies after the personality reduction, whereas ToCDText
				// applies it before.
				float finalCooldown = Mathf.Max(0.2f, cooldown - cdReduce);
				
				string cooldownText = this.F2(finalCooldown) + ((cdReduce > 0) ? string.Format("<color=#00ff00ff>({0})</color>", F2(cdReduce)) : string.Empty);
				descArgs.Add(attr.Name, cooldownText);
			}
			else if (attr.Value != string.Empty && System.Text.RegularExpressions.Regex.IsMatch(attr.Value, "^[+-]?\\d*[.]?\\d*$"))
			{
				// Only strings that match the numeric pattern are scaled; anything else goes into
				// the template as written.
				float attrValue = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
				float levelUpAdd = VSUtils.ReadAttrFloat(skillLevelUpAddNode, attr.Name, 0f);
				float starUpAdd = VSUtils.ReadAttrFloat(skillStarUpAddNode, attr.Name, 0f);
				// Example: base 100, per-level 10, per-star 5, level 3 and star 1 gives 100 + 20 +
				// 5 = 125.
				attrValue += (float)(this.level - 1) * levelUpAdd + (float)this.star * starUpAdd;
				
				// Only the level bonuses are broken out. levelAdd 2 at 10 per level gives
				// resItemAdd 20, so a Float attribute prints 125(+20), and star bonuses stay
				// folded into the total.
				float resItemAdd = this.levelAdd * levelUpAdd;
				float resCharAdd = this.levelCharAdd * levelUpAdd;
				float resOutgrowth = attrValue;
				
				// GetAttrGain receives the already-scaled value; its result is added to the total
				// and shown together with the personality part.
				float charGain = this.attrCharGain == null ? 0f : this.attrCharGain.GetAttrGain(attr.Name, resOutgrowth);

				float finalValue = resOutgrowth + charGain;
				
				string valueType = VSUtils.ReadAttrStr(skillBaseAttrNode, "type_" + attr.Name, string.Empty);
                


                // A missing type_ attribute means Float, and any type value other than Float or
                // Int adds no key for this attribute.
                if (valueType == string.Empty || valueType == "Float")
                {
                    string floatText = this.F2(finalValue) + this.BaseChar(resItemAdd, resCharAdd + charGain);
                    descArgs.Add(attr.Name, floatText);

				}
                else if (valueType == "Int")
                {
                    // The value and each bonus part are truncated by int casts rather than
                    // rounded.
                    string intText = this.F(finalValue) + SkillInfo.BaseChar((int)resItemAdd, (int)resCharAdd + (int)charGain);
                    descArgs.Add(attr.Name, intText);
				}
			}
			else
			{
				descArgs.Add(attr.Name, attr.Value);
			}
		}
		
		
		string infoText = string.Empty;
		if (showName) {
			infoText = infoText + this.ToNameText() + "\n";
		}
		infoText += CibaLocalization.Format(2, "SkillDesc", this.name, descArgs);

		return infoText;
	}

	/// <summary>
	/// Uses the same scaling as the cooldown branch of ToInfoText but floors at 0.2 before the
	/// percentage cut. Example: a computed 7 with cdReducePercentChar 20 gives 5.6, and a computed
	/// 0.1 becomes 0.2 * 0.8 = 0.16.
	/// </summary>
	public string ToCDText(bool showLabel)
	{
		string scriptName;

		XmlElement skillNode = null;
		XmlElement skillBaseAttrNode = null;
		XmlElement skillLevelUpAddNode = null;
		XmlElement skillStarUpAddNode = null;
		SkillDefine.GetSkillInfo(this.name, out skillNode, out skillBaseAttrNode, out skillLevelUpAddNode, out skillStarUpAddNode, out scriptName);
		
		float cooldown = VSUtils.ReadAttrFloat(skillBaseAttrNode, "cooldown", 0f) - VSUtils.ReadAttrFloat(skillLevelUpAddNode, "cooldown", 0f) * (float)(this.level - 1) - VSUtils.ReadAttrFloat(skillStarUpAddNode, "cooldown", 0f) * (float)this.star;
		cooldown = Mathf.Max(0.2f, cooldown);

		cooldown *= (100 - this.cdReducePercentChar) / 100;
		
		if (showLabel)
		{
			return CibaLocalization.GetCore("Attribute", "Cooldown") + " " + this.F2(cooldown);
		}
		return this.F2(cooldown);
	}

	/// <summary>
	/// Returns a yellow line made of the localized skill name, '+levelAdd' when an item raised it,
	/// the localized Level label with the total level, and then the bonus breakdown.
	/// </summary>
	public string ToNameText()
	{
		string nameText = string.Empty;
		nameText += "<color=#ffff00ff>";
		nameText = nameText + CibaLocalization.GetCore("Skill", this.name) + ((this.levelAdd > 0) ? "+" + this.levelAdd + " " : " ");
		nameText = nameText + CibaLocalization.Get("Level") + this.level.ToString() + SkillInfo.BaseChar(this.levelAdd, this.levelCharAdd);
		nameText += "</color>";
		return nameText;
	}

	/// <summary>
	/// Truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
	/// </summary>
	private string F(float v)
	{
		return ((int)v).ToString();
	}

	/// <summary>
	/// Rounds to at most two decimals, using banker's rounding at exact midpoints. Trailing zeros
	/// are dropped, so 5.60 prints as 5.6.
	/// </summary>
	private string F2(float v)
	{
		return string.Format("{0}", Math.Round((double)v, 2));
	}

	/// <summary>
	/// The item part is uncoloured and the personality part is green. When both are present the
	/// result is (+b+c) with the brackets and second term green, and it is empty when neither is
	/// positive. Arguments are truncated by F.
	/// </summary>
	private string BaseChar(float b, float c)
	{
		if (b > 0f && c > 0f)
		{
			return string.Format("<color=#00ff00ff>(</color>+{0}<color=#00ff00ff>+{1})</color>", this.F(b), this.F(c));
		}
		if (b > 0f)
		{
			return string.Format("(+{0})", this.F(b));
		}
		if (c > 0f)
		{
			return string.Format("<color=#00ff00ff>(+{0})</color>", this.F(c));
		}
		return string.Empty;
	}

	/// <summary>
	/// Integer form of BaseChar, used for Int-typed attributes and for the name line.
	/// </summary>
	static string BaseChar(int b, int c)
	{
		if (b > 0 && c > 0)
		{
			return string.Format("<color=#00ff00ff>(</color>+{0}<color=#00ff00ff>+{1})</color>", b, c);
		}
		if (b > 0)
		{
			return string.Format("(+{0})", b);
		}
		if (c > 0)
		{
			return string.Format("<color=#00ff00ff>(+{0})</color>", c);
		}
		return string.Empty;
	}
}

/// <summary>
/// Ordered list of one part's SkillInfo entries; the indexer and Count pass straight through to
/// skillInfos.
/// </summary>
public class SkillInfoList
{
	public List<SkillInfo> skillInfos = new List<SkillInfo>();
	public SkillInfo this[int index] => this.skillInfos[index];

	public int Count => this.skillInfos.Count;

	public bool Contain(string name)
	{
		return this.skillInfos.FindIndex((SkillInfo s) => s.name == name) >= 0;
	}

	/// <summary>
	/// Adds the entry only when the name is absent, so repeated calls keep a single entry with zero
	/// bonuses.
	/// </summary>
	public void AddForShow(string name, Part part)
	{
		if (this.skillInfos.FindIndex((SkillInfo x) => x.name == name) == -1)
		{
			SkillInfo item = new SkillInfo(name, part, 0, 0);
			this.skillInfos.Add(item);
		}
	}

	/// <summary>
	/// Removes every entry with this name.
	/// </summary>
	public void DeleteForShow(string name)
	{
		this.skillInfos.RemoveAll((SkillInfo x) => x.name == name);
	}

	public void Clear()
	{
		this.skillInfos.Clear();
	}

	/// <summary>
	/// Each child element's tag becomes the skill name, and its levelAdd and starAdd attributes
	/// default to 0. Duplicates are not checked.
	/// </summary>
	public void LoadXml(XmlElement skillsNode, Part part)
	{
		foreach (XmlElement skillNode in skillsNode.ChildNodes)
		{
			SkillInfo item = new SkillInfo(skillNode.Name, part, CibaXmlUtils.ReadAttrInt(skillNode, "levelAdd", 0), CibaXmlUtils.ReadAttrInt(skillNode, "starAdd", 0));
			this.skillInfos.Add(item);
		}
	}

	/// <summary>
	/// A null list loads nothing; existing entries are kept and the new ones are appended.
	/// </summary>
	public void Load(List<SkillData> dataSkills, Part part)
	{
		if (dataSkills == null)
		{
			return;
		}
		for (int i = 0; i < dataSkills.Count; i++)
		{
			SkillInfo item = new SkillInfo(dataSkills[i].name, part, dataSkills[i].levelAdd, dataSkills[i].starAdd);
			this.skillInfos.Add(item);
		}
	}

	/// <summary>
	/// Call this after loading, since only entries already present are passed to the part's
	/// charList.
	/// </summary>
	public void LoadChar(Part part)
	{
		for (int i = 0; i < this.skillInfos.Count; i++)
		{
			part.charList.GetCharSkillGain(this.skillInfos[i]);
		}
	}
}
