/*
 * Stat modifiers ("characteristics") that a provider contributes are stored, merged and queried
 * here. Each Characteristic holds a base value plus per-level and per-star increments, and its
 * effective value is computed from the provider it points to. CharacteristicsList collects them
 * from config lists or XML, skipping self-scoped entries that CharAppliable rejects for the part.
 * It then answers queries: presence checks, summed gains, flat-plus-percent gains, per-skill
 * gains, and localized description lines. Tech and Driver providers are lazily created singletons,
 * so list entries can be compared against them by reference.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlTypeAttribute("Characteristic")]
public struct Characteristic
{
	[XmlAttribute]public CharType type;
	[XmlAttribute("base")] public float valueBase;
	[XmlAttribute("levelUpAdd")] public float valueLevelUpAdd;
	[XmlAttribute("starUpAdd")] public float valueStarUpAdd;
    [XmlAttribute]public string remark;
	[XmlAttribute]public CharScope scope;
	[XmlAttribute] public string targetName;
	[XmlAttribute] public string targetAttr;
	/// <summary>
	/// Not serialized, so anything read from XML has no provider until Load or LoadXml assigns the
	/// list's provider. The value property dereferences it, so it must be set before value is read.
	/// </summary>
	[XmlIgnore] public ICharProvider provider;

    // 复制
    public Characteristic(Characteristic other)
    {
        provider = other.provider;
        type = other.type;
        valueBase = other.valueBase;
        valueLevelUpAdd = other.valueLevelUpAdd;
        valueStarUpAdd = other.valueStarUpAdd;
        remark = other.remark;
        scope = other.scope;
        targetName = other.targetName;
        targetAttr = other.targetAttr;
    }

	public Characteristic(ICharProvider p, CharType t, float v, CharScope s = CharScope.Self , string r="", string tName=null, string tAttr=null)
	{
		provider = p;
		type = t;
		valueBase = v;
		remark = r;
		scope = s;
		valueLevelUpAdd = 0;
		valueStarUpAdd = 0;
		targetName = tName;
		targetAttr = tAttr;
	}

	public Characteristic(ICharProvider p, CharType t, float v, float vLevel, float vStar, CharScope s = CharScope.Self, string r = "", string tName = null, string tAttr = null)
	{
		provider = p;
		type = t;
		valueBase = v;
		remark = r;
		scope = s;
		valueLevelUpAdd = vLevel;
		valueStarUpAdd = vStar;
		targetName = tName;
		targetAttr = tAttr;
	}
	/// <summary>
	/// Worked example: base 10, levelUpAdd 2, starUpAdd 3, provider at level 5 with 2 stars gives
	/// 10 + (5-1)*2 + 2*3 = 24. Level 1 contributes no level bonus, so for the Tech and Driver
	/// providers below (level 1, star 0) value equals valueBase.
	/// </summary>
	[XmlIgnore] public float value{get{return valueBase + (provider.GetLevel()-1)* valueLevelUpAdd + provider.GetStar()*valueStarUpAdd ; } }

	/// <summary>
	/// Two entries count as the same kind when type, remark, scope, targetAttr and targetName all
	/// match; the three numeric fields and the provider are ignored. Load uses this to decide
	/// whether to merge.
	/// </summary>
	public bool IsSameType(ref Characteristic other)
	{
		if (other.type == type
		    && other.remark == remark
		    && other.scope == scope
		    && other.targetAttr == targetAttr
		    && other.targetName == targetName) {
			return true;
		}
		return false;
	}

	public static CharType TypeFromStr(string ch)
	{
		// Enum.Parse throws ArgumentException when the string names no CharType member; callers
		// such as LoadXml do not catch it.
		return (CharType)Enum.Parse(typeof(CharType), ch);
	}

	public static CharScope ScopeFromStr(string s)
	{
		return (CharScope)Enum.Parse(typeof(CharScope), s);
	}
}

/// <summary>
/// Lazily created singleton. ToInfoText tells entries apart by provider reference, so this single
/// instance is what stays comparable.
/// </summary>
public class TechCharProvider:ICharProvider
{
	static TechCharProvider _inst ;
    public static  TechCharProvider inst
	{
		get
		{
			if (_inst == null) {
				_inst = new TechCharProvider ();
			}
			return _inst;
		}
	}

    public string GetCharProviderName()
    {
        return CibaLocalization.GetCore("CharRemark", "Tech");
    }

    public static string Remark()
	{
		// Returns the literal key, whereas GetCharProviderName returns the localized text for that
		// key.
		return "Tech";
	}

	public int GetLevel() {
		return 1;
	}

	public int GetStar() {
		return 0;
	}
}

public class DriverCharProvider:ICharProvider
{
	static DriverCharProvider _inst ;
	public static DriverCharProvider inst
	{
		get
		{
			if (_inst == null) {
				_inst = new DriverCharProvider ();
			}
			return _inst;
		}
	}

    public string GetCharProviderName()
    {
        return CibaLocalization.GetCore("CharRemark", "Driver");
    }

    /// <summary>
    /// Returns the localized name, the same text as GetCharProviderName.
    /// </summary>
    public static string Remark()
	{
        return CibaLocalization.GetCore("CharRemark", "Driver");
    }

	public int GetLevel() {
		return 1;
	}

	public int GetStar() {
		return 0;
	}
}

/// <summary>
/// A list owned by one provider. Entries merged by Load take that provider, while ApplyFromOther
/// keeps each entry's own provider. That difference is what ClearOthers and ToInfoText rely on.
/// </summary>
public class CharacteristicsList
{
	public List<Characteristic> charList = new List<Characteristic>();
	public ICharProvider provider;
	public CharacteristicsList(ICharProvider p, bool enable=true)
	{
		provider = p;
	}
		
	public Characteristic this[int index]{
		get{ return charList[index]; }
	}

	public int Count{
		get{ return charList.Count;}
	}

	public void Clear()
	{
		charList.Clear ();
	}

	/// <summary>
	/// 移除非当前提供者的特性
	/// </summary>
	public void ClearOthers()
	{
		// Walks backwards so that RemoveAt does not shift unvisited elements and skip any. The !=
		// on the interface field is a reference comparison.
		for(int i= charList.Count-1;i>=0;i--)
		{
			if (charList [i].provider != provider) {
				charList.RemoveAt (i);
			}
		}
	}

	/// <summary>
	/// 不同厂商的传递
	/// </summary>
	/// <param name="applyChar">Apply char.</param>
	public void ApplyFromOther(Characteristic applyChar)
	{
		// Appended as is, with no merging and with its original provider kept. ToInfoText will
		// therefore tag it with that provider's name, and ClearOthers will remove it.
		charList.Add (applyChar);
	}


	public void Add(Characteristic c)
	{
		charList.Add (c);
	}


    // 车辆技术
	public void Load(Part part, List<Characteristic> list)
	{
		for (int i = 0; i < list.Count; i++) {
			Characteristic c = list [i];

            // 全局加成
            if (c.scope == CharScope.Self
				&& !CharAppliable.ApplyCheck(part, c.type, c.targetName)) {
				continue;
			}

			// Null is normalized to empty so the remark compares equal to entries that store an
			// empty remark, such as those LoadXml reads with its string.Empty default.
			if (c.remark == null) {
				c.remark = string.Empty;
			}
			bool hasRepeat = false;
			// Merges into the first matching entry by summing all three numeric parts. For
			// example, two EMP entries with base 50 and base 20 become one entry with base 70. The
			// kept entry's provider is not changed.
			for (int j = 0; j < charList.Count; j++) {
				if (charList [j].IsSameType (ref c)) {
					Characteristic tempChar = charList [j];
					tempChar.valueBase += c.valueBase;
					tempChar.valueLevelUpAdd += c.valueLevelUpAdd;
					tempChar.valueStarUpAdd += c.valueStarUpAdd;
					charList [j] = tempChar;
					hasRepeat = true;
					break;
				}
			}
			if (!hasRepeat) {
				// Only entries that are not merged get this list's provider. c is a local copy of
				// the struct, so the source list is not modified.
				c.provider = provider;
				charList.Add (c);
			}
		}
	}


	/*车辆技能特性xml
	 <?xml version="1.0" encoding="UTF-8"?>
<dr>
  <Characteristic>
    <EMP remark="你厂爆掉" base="50"/>
    <DroneLevelAdd remark="无人机/一级" base="1"/>
  </Characteristic>
	 * 
	 * 
	 */
		
	public void LoadXml(Part part, XmlElement charNode)
	{
		// Each child element name must be a CharType member name (see TypeFromStr). Unlike Load,
		// this adds every accepted node without merging duplicates.
		foreach(XmlElement oneCharNode in charNode.ChildNodes)
		{
			CharType type = Characteristic.TypeFromStr (oneCharNode.Name);
			string remark = CibaXmlUtils.ReadAttrStr (oneCharNode, "remark", string.Empty);
			CharScope scope = CibaXmlUtils.ReadAttrEnum<CharScope> (oneCharNode, "scope", CharScope.Self);
			float valueBase = CibaXmlUtils.ReadAttrFloat (oneCharNode, "base", 0);
			float valueLevelUpAdd = CibaXmlUtils.ReadAttrFloat (oneCharNode, "levelUpAdd", 0);
			float valueStarUpAdd = CibaXmlUtils.ReadAttrFloat (oneCharNode, "starUpAdd", 0);
			string targetName = CibaXmlUtils.ReadAttrStr (oneCharNode, "targetName", null);
			string targetAttr = CibaXmlUtils.ReadAttrStr (oneCharNode, "targetAttr", null);

			if (scope == CharScope.Self
				&& !CharAppliable.ApplyCheck (part, type, targetName))
				continue;

			charList.Add(new Characteristic( provider, type, valueBase, valueLevelUpAdd, valueStarUpAdd, scope, remark, targetName, targetAttr));
		}
	}

	public void ToInfoText(List<string> infos)
	{
		foreach (Characteristic c in charList) {
			string info = string.Empty;
			// This relies on the enum's declaration order: every type declared before
			// SkillSpecifiedLevelAdd is formatted with a single value. Types after it that are not
			// listed in the switch leave info empty, and that empty line is still added.
			if (c.type < CharType.SkillSpecifiedLevelAdd) {
				info += CibaLocalization.FormatCore ("Char", c.type.ToString (), new object[] { CharTypeValueHelper.Format(c.type, c.value)});
			} else {
				switch (c.type) {
				case CharType.SkillSpecifiedLevelAdd:
				case CharType.SkillSpecifiedCooldownReducePercent:
					info += CibaLocalization.FormatCore ("Char", c.type.ToString (), new object[] { c.value, CibaLocalization.GetCore("Skill", c.targetName) });
					break;
				case CharType.SkillSpecifiedAttributeAdd:
				case CharType.SkillSpecifiedAttributeAddPercent:
					info += CibaLocalization.FormatCore ("Char", c.type.ToString (), new object[] { c.value, CibaLocalization.GetCore("Skill", c.targetName), CibaLocalization.GetCore("SkillAttr", c.targetAttr) });
					break;
				case CharType.CommonLevelAdd:
					info += CibaLocalization.FormatCore ("Char", c.type.ToString (), new object[] { c.value });
					break;
				}
			}

			// An entry from another provider is labelled with that provider's name. Only this
			// list's own non-Self entries get a global-scope label, chosen by enum range; the
			// range bounds themselves are excluded.
			if (provider != c.provider)
			{
				info += " [" + CibaLocalization.Get("CharScope", "From") + c.provider.GetCharProviderName() + "]";
			}
			else if (c.scope != CharScope.Self)
			{
				if (c.type > CharType.WeaponGainStart && c.type < CharType.WeaponGainEnd)
				{
					info += " [" + CibaLocalization.Get("CharScope", "GlobalWeapon") + "]";
				}
				else if (c.type > CharType.ArmorGainStart && c.type < CharType.ArmorGainEnd)
				{
					info += " [" + CibaLocalization.Get("CharScope", "GlobalArmor") + "]";
				}
				else if (c.type > CharType._SkillGeneral && c.type < CharType.SkillSpecifiedLevelAdd)
				{
					info += " [" + CibaLocalization.Get("CharScope", "GlobalSkill") + "]";
				}
			}

			infos.Add(info);
		}
	}

	/// <summary>
	/// 获得特性的bool值
	/// </summary>
	/// <returns>The char bool.</returns>
	/// <param name="type">Type.</param>
	public bool GetCharBool(CharType type)
	{
		// Presence only: any entry of the type returns true, even if its value is 0 or negative.
		foreach (Characteristic c in charList) {
			if (c.type == type)  {
				return true;			
			}
		}
		return false;
	}

	/// <summary>
	/// 获得特性的浮点值
	/// </summary>
	public float GetCharGainFloat(CharType type)
	{
		float value = 0;
		foreach (Characteristic c in charList) {
			if (c.type == type)  {
				value += c.value;			
			}
		}
		return value;
	}

	/// <summary>
	/// 获得特性的浮点值
	/// </summary>
	public float GetCharGainFloat2(CharType type1, CharType type2)
	{
		float value = 0;
		foreach (Characteristic c in charList) {
			if ((c.type == type1) || (c.type == type2))  {
				value += c.value;			
			}
		}
		return value;
	}

	/// <summary>
	/// 获得特性的整形值
	/// </summary>
	/// <returns>The char int.</returns>
	/// <param name="type">Type.</param>
	public int GetCharGainInt(CharType type)
	{
		// Sums as float and truncates once at the end. For example, 1.6 + 1.6 = 3.2 returns 3, not
		// 1 + 1 = 2.
		float value = 0;
		foreach (Characteristic c in charList) {
			if (c.type == type)  {
				    value += c.value;			
			}
		}
		return (int)value;
	}

	/// <summary>
	/// 返回dps的整形数值
	/// </summary>
	/// <returns>The char int.</returns>
	/// <param name="type">Type.</param>
	public int GetCharGainInt(CharType type, CharType typePercent, int baseValue)
	{
		float value = 0;
		float percentValue = 0;
		foreach (Characteristic c in charList) {
			if (c.type == type)  {
				value += c.value;			
			}
			else if (c.type == typePercent) {
				percentValue += c.value;
			}
		}
		// Returns only the gain, not baseValue plus gain. For example, base 200, percent 15 and
		// flat 5 give 200*0.15 + 5 = 35. The result is truncated toward zero.
		return (int)(baseValue * (percentValue/100.0f) + value);
	}

	/// <summary>
	/// 返回dps的浮点数值
	/// </summary>
	public float GetCharGainFloat(CharType type, CharType typePercent, float baseValue)
	{
		float value = 0;
		float percentValue = 0;
		foreach (Characteristic c in charList) {
			if (c.type == type)  {
				value += c.value;			
			}
			else if (c.type == typePercent) {
				percentValue += c.value;
			}
		}
		// The same computation as the int overload but without truncation; with the numbers above
		// it returns 35.0.
		return baseValue * (percentValue/100.0f) + value;
	}


	public float GetCharSpecifiedSkill(CharType type)
	{
		float value = 0;

		return value;
	}

	/// <summary>
	/// 根据特性变化分析技能具体属性变化
	/// </summary>
	/// <param name="info">Info.</param>
	public void GetCharSkillGain(SkillInfo info)
	{

		// The gain fields are reset before summing, so repeated calls on the same SkillInfo do not
		// accumulate.
		info.levelCharAdd = 0;
		info.starCharAdd = 0;
		info.cdReducePercentChar = 0;
	
		if (info.attrCharGain != null) {
			info.attrCharGain.Clear();
		}

		foreach (Characteristic character in charList) {
			// This is a separate if, not part of the chain below. Each entry has one type, so at
			// most one branch still applies per entry.
			if (character.type == CharType.SkillLevelAdd) {
				// Truncated per entry before adding, so two entries of 1.5 add 2, unlike
				// GetCharGainInt, which would give 3.
				info.levelCharAdd += (int)character.value;
			}

			if (character.type == CharType.SkillCooldownReducePercent) {
				info.cdReducePercentChar += character.value;
			}

			else if (character.type == CharType.SkillSpecifiedLevelAdd && info.name == character.targetName) {
				info.levelCharAdd += (int)character.value;
			}
			else if (character.type == CharType.SkillSpecifiedCooldownReducePercent && info.name == character.targetName) {
				info.cdReducePercentChar += character.value;
			}
			else if (character.type == CharType.SkillSpecifiedAttributeAdd && info.name == character.targetName) {
				// The gain holder is created only when the first attribute entry targets this
				// skill, so attrCharGain can remain null.
				if (info.attrCharGain == null) {
					info.attrCharGain = new SkillAttrCharGain ();
				}
				// Several entries for the same attribute accumulate under one targetAttr key.
				if (info.attrCharGain.attrAdd.ContainsKey (character.targetAttr)) {
					info.attrCharGain.attrAdd[character.targetAttr] += character.value ;
				} else {
					info.attrCharGain.attrAdd.Add (character.targetAttr, character.value);
				}
			}
			else if (character.type == CharType.SkillSpecifiedAttributeAddPercent && info.name == character.targetName){
				if (info.attrCharGain == null) {
					info.attrCharGain = new SkillAttrCharGain ();
				}
				if (info.attrCharGain.attrAddPercent.ContainsKey (character.targetAttr)) {
					info.attrCharGain.attrAddPercent[character.targetAttr] += character.value ;
				} else {
					info.attrCharGain.attrAddPercent.Add (character.targetAttr ,  character.value);
				}
			}
		}



	}

}
