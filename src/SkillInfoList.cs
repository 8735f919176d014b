using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Skill entry on a part, with extra levels and stars from the item and from the character; level
/// and star are derived, never stored.
/// </summary>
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

    public SkillInfo(string name, IPartLevel part, int levelAdd, int starAdd)
	{
		this.name = name;
		this.part = part;
		this.levelAdd = levelAdd;
		this.starAdd = starAdd;
	}

	/// <summary>
	/// Effective star: part star plus item and character bonuses, e.g. 2 + 1 + 0 = 3.
	/// </summary>
	public int star => part.star + starAdd + starCharAdd;

	/// <summary>
	/// Effective level: part level plus item and character bonuses, e.g. 3 + 2 + 1 = 6.
	/// </summary>
	public int level => part.level + levelAdd + levelCharAdd;


	/// <summary>
	/// Builds the localized description by filling each base attribute, grown by level and star,
	/// into the "SkillDesc" template; keys added here must match the template's placeholders.
	/// </summary>
	public string ToInfoText(bool showName = true)
	{
		string text;

		XmlElement element = null;
		XmlElement xmlElement2 = null;
		XmlElement xmlElement3 = null;
		XmlElement xmlElement4 = null;
		SkillDefine.GetSkillInfo(this.name, out element, out xmlElement2, out xmlElement3, out xmlElement4, out text);
		
		// Dictionary.Add throws on a duplicate key, so an XML attribute named like one of the s_
		// keys below would fail.
		Dictionary<string, string> arg = new Dictionary<string, string>();
		if (this.part.part != null && this.part.part.partType == PartType.SimpleUnit)
        {
			Unit unit = this.part.part.GetComponent<Unit>();
			Weapon weapon = this.part.part.GetComponent<Weapon>();
            if (weapon && weapon.attackInfo.greed)
            {
				string value;
				if (VSGlobalBattle.greedTechMoneyAdd == 0)
				{
					value = $"{VSGlobalBattle.GetGreedMoney(unit.level)}";
				}
				else
				{
					value = $"{VSGlobalBattle.GetGreedMoney(part.level)}%(<color=#00ff00ff>{CibaLocalization.Get("Tech")}+{VSGlobalBattle.greedTechMoneyAdd}%</color>)";
				}
                arg.Add("s_greedMoney", value);

                if (VSGlobalBattle.greedTechProbAdd == 0) {
					value = $"{VSGlobalBattle.GetGreedProb(true)}%";
				}
				else
				{
					value = $"{VSGlobalBattle.GetGreedProb(true)}%(<color=#00ff00ff>{CibaLocalization.Get("Tech")}+{VSGlobalBattle.greedTechProbAdd}%</color>)";
				}
                arg.Add("s_greedProb", value);
                
            }
            if (weapon && weapon.attackInfo.aoeRadius > 0)
            {
                arg.Add("s_aoeRadius", weapon.attackInfo.aoeRadius.ToString());
            }
            if (weapon && weapon.attackInfo.defencePenetration > 0)
            {
                arg.Add("s_defencePenetration", weapon.attackInfo.defencePenetration.ToString());
            }
            // Unit is used without a null check, so a SimpleUnit part is expected to carry a Unit
            // component.
            if (unit.dodge > 0)
            {
                string text2 = this.F2((float)unit.dodge) + "%" + ((unit.mainInfo.dodgeAdd > 0f) ? string.Format("<color=#00ff00ff>(+{0}%)</color>", this.F2(unit.mainInfo.dodgeAdd)) : string.Empty);
                arg.Add("s_dodgeProb", text2);
            }
        }
		
		// xmlElement2 holds base values; xmlElement3 is added per level above 1 and xmlElement4
		// per star.
		foreach (XmlAttribute attr in xmlElement2.Attributes)
		{
			// type_ attributes only say how to format their sibling attribute, so they are not
			// shown themselves.
			if (attr.Name.StartsWith("type_"))
			{
				continue;
			}

			if (attr.Name == "cooldown")
			{
				// Base 10, per-level 0.5, per-star 1, level 3, star 2: 10 - 0.5*2 - 1*2 = 7.
				float num = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture) - VSUtils.ReadAttrFloat(xmlElement3, "cooldown", 0f) * (this.level - 1) - VSUtils.ReadAttrFloat(xmlElement4, "cooldown", 0f) * (float)this.star;

				// A 20 percent character reduction on 7 removes 1.4; the floor of 0.2 is applied
				// after the reduction.
				float cdReduce = this.cdReducePercentChar / 100 * num;
				float num2 = Mathf.Max(0.2f, num - cdReduce);
				
				string text3 = this.F2(num2) + ((cdReduce > 0) ? string.Format("<color=#00ff00ff>({0})</color>", F2(cdReduce)) : string.Empty);
				arg.Add(attr.Name, text3);
			}
			else if (attr.Value != string.Empty && System.Text.RegularExpressions.Regex.IsMatch(attr.Value, "^[+-]?\\d*[.]?\\d*$"))
			{
				float num3 = float.Parse(attr.Value, System.Globalization.CultureInfo.InvariantCulture);
				float num4 = VSUtils.ReadAttrFloat(xmlElement3, attr.Name, 0f);
				float num5 = VSUtils.ReadAttrFloat(xmlElement4, attr.Name, 0f);
				num3 += (float)(this.level - 1) * num4 + (float)this.star * num5;
				
				// levelAdd and levelCharAdd are already inside level, so these only split off the
				// bonus share for display and are not added on top.
				float num3Add = this.levelAdd * num4;
				float resCharAdd = this.levelCharAdd * num4;
				float resOutgrowth = num3;
				
				// The character trait gain is computed from the value with level bonuses, so it
				// scales with them.
				float num6 = this.attrCharGain == null ? 0f : this.attrCharGain.GetAttrGain(attr.Name, resOutgrowth);

				float num7 = resOutgrowth + num6;
				
				string text4 = VSUtils.ReadAttrStr(xmlElement2, "type_" + attr.Name, string.Empty);
                


                // A missing type_ attribute means Float; any type other than Float or Int adds no
                // key, leaving that placeholder unfilled.
                if (text4 == string.Empty || text4 == "Float")
                {
                    string text3 = this.F2(num7) + this.BaseChar(num3Add, resCharAdd + num6);
                    arg.Add(attr.Name, text3);

				}
                else if (text4 == "Int")
                {
                    string text5 = this.F(num7) + SkillInfo.BaseChar((int)num3Add, (int)resCharAdd + (int)num6);
                    arg.Add(attr.Name, text5);
				}
			}
			else
			{
				arg.Add(attr.Name, attr.Value);
			}
		}
		
		
		string text6 = string.Empty;
		if (showName) {
			text6 = text6 + this.ToNameText() + "\n";
		}
		text6 += CibaLocalization.Format(2, "SkillDesc", this.name, arg);

		return text6;
	}

	public string ToCDText(bool showLabel)
	{
		string str;

		XmlElement element = null;
		XmlElement xmlElement2 = null;
		XmlElement xmlElement3 = null;
		XmlElement xmlElement4 = null;
		SkillDefine.GetSkillInfo(this.name, out element, out xmlElement2, out xmlElement3, out xmlElement4, out str);
		
		// Unlike ToInfoText, the 0.2 floor comes before the percent cut, so the result can drop
		// below 0.2.
		float num = VSUtils.ReadAttrFloat(xmlElement2, "cooldown", 0f) - VSUtils.ReadAttrFloat(xmlElement3, "cooldown", 0f) * (float)(this.level - 1) - VSUtils.ReadAttrFloat(xmlElement4, "cooldown", 0f) * (float)this.star;
		num = Mathf.Max(0.2f, num);

		// 20 percent: 7 * (100 - 20) / 100 = 5.6.
		num *= (100 - this.cdReducePercentChar) / 100;
		
		if (showLabel)
		{
			return CibaLocalization.GetCore("Attribute", "Cooldown") + " " + this.F2(num);
		}
		return this.F2(num);
	}

	public string ToNameText()
	{
		string text = string.Empty;
		text += "<color=#ffff00ff>";
		text = text + CibaLocalization.GetCore("Skill", this.name) + ((this.levelAdd > 0) ? "+" + this.levelAdd + " " : " ");
		text = text + CibaLocalization.Get("Level") + this.level.ToString() + SkillInfo.BaseChar(this.levelAdd, this.levelCharAdd);
		text += "</color>";
		return text;
	}

	private string F(float v)
	{
		return ((int)v).ToString();
	}

	private string F2(float v)
	{
		// Rounds to two decimals and drops trailing zeros, e.g. 1.5 rather than 1.50.
		return string.Format("{0}", Math.Round((double)v, 2));
	}

	/// <summary>
	/// Bonus suffix: the item bonus b uncolored and the character bonus c in green, e.g. "(+2+1)".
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
	/// Duplicate names are ignored, so each skill name appears once in the shown list.
	/// </summary>
	public void AddForShow(string name, Part part)
	{
		if (this.skillInfos.FindIndex((SkillInfo x) => x.name == name) == -1)
		{
			SkillInfo item = new SkillInfo(name, part, 0, 0);
			this.skillInfos.Add(item);
		}
	}

	public void DeleteForShow(string name)
	{
		this.skillInfos.RemoveAll((SkillInfo x) => x.name == name);
	}

	public void Clear()
	{
		this.skillInfos.Clear();
	}

	/// <summary>
	/// Each child element's tag name becomes the skill name.
	/// </summary>
	public void LoadXml(XmlElement skillsNode, Part part)
	{
		foreach (XmlElement xmlElement in skillsNode.ChildNodes)
		{
			SkillInfo item = new SkillInfo(xmlElement.Name, part, CibaXmlUtils.ReadAttrInt(xmlElement, "levelAdd", 0), CibaXmlUtils.ReadAttrInt(xmlElement, "starAdd", 0));
			this.skillInfos.Add(item);
		}
	}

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
	/// Must run after loading, since it fills the character fields of the entries already present.
	/// </summary>
	public void LoadChar(Part part)
	{
		for (int i = 0; i < this.skillInfos.Count; i++)
		{
			part.charList.GetCharSkillGain(this.skillInfos[i]);
		}
	}
}
