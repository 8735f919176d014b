/*
 * Builds resistance percentages for five damage kinds from two sources. A Load method reads base
 * values from XML for a unit, shield or armor, and a LoadChar method reads upgrade gains from a
 * part's characteristic list. Apply writes their clamped sum into a ResistanceList, ToInfoText
 * formats one kind for display, and Add merges base values. Index 0 to 4 means Kinetic, Energy,
 * Explosive, Particle and Quantum in every method.
 */
using System.Xml;
using System;
using VSDefine;

/// <summary>
/// 对应 ResistanceList 的各项
/// </summary>
public class ResistanceListInfo
{
	/// <summary>
	/// Base and upgrade values are kept apart so the upgrade share can be shown separately.
	/// </summary>
	public float[] resistanceListBase = new float[5];
	public float[] resistanceListChar = new float[5];

	public int Length
	{
		get{
			// Matches both arrays and ResistanceList.
			return 5;
		}
	}

	private string F2(float v)
	{
        // Rounds to at most two decimals, so 7.256 prints as 7.26 and 10 as 10.
        return string.Format("{0}", Math.Round((double)v, 2));
	}

	/// <summary>
	/// 各行至多一行
	/// </summary>
	public string ToInfoText(int i)
	{
		// A total at or below 0.0001, including any negative total, gives null instead of a line.
		if(resistanceListBase[i] + resistanceListChar[i] <= 0.0001f)
			return null;

		string name = string.Empty;
		switch(i)
		{
            case 0: name = CibaLocalization.Get("Resistance", "Kinetic"); break;//物理伤害
            case 1: name = CibaLocalization.Get("Resistance", "Energy"); break;//能量伤害
            case 2: name = CibaLocalization.Get("Resistance", "Explosive"); break;//爆炸伤害
            case 3: name = CibaLocalization.Get("Resistance", "Particle"); break;
            case 4: name = CibaLocalization.Get("Resistance", "Quantum"); break;
		}
		
		// The total is printed unrounded, while the bracket uses F2. Example: base 20 and upgrade
		// 5 gives "25%(+5%)".
		string text = (resistanceListBase[i] + resistanceListChar[i]).ToString() + "%"
			+ ((resistanceListChar[i] > 0f) ? (string.Format("<color=#00ff00ff>(+{0}%)</color>",F2(resistanceListChar[i]))) : string.Empty);

		return name + " " + text;
	}

	/// <summary>
	/// 计算最终结果
	/// </summary>
	public void Apply(ResistanceList l)
	{
		for(int i=0;i<resistanceListChar.Length;i++)
		{
			// Example: base 80 plus upgrade 35 stores 100, and base 0 plus upgrade -10 stores 0.
			// The target array needs at least five entries.
			l.resistanceList[i] = resistanceListBase[i] + resistanceListChar[i];
			if(l.resistanceList[i] > 100f)
				l.resistanceList[i] = 100f;
			if(l.resistanceList[i] < 0f)
				l.resistanceList[i] = 0f;
		}
	}

	public void Add(ResistanceListInfo other)
	{
		// Only base values are summed; the other object's upgrade values are not added.
		for(int i=0;i<resistanceListBase.Length;i++)
		{
			resistanceListBase[i] += other.resistanceListBase[i];
		}
	}

	public void LoadUnit(XmlElement e_base,XmlElement e_levelup,XmlElement e_starup,Part part)
	{
		resistanceListBase[0] = VSUtils.ReadAttrFloat(e_base,"resistanceKinetic");
		resistanceListBase[1] = VSUtils.ReadAttrFloat(e_base,"resistanceEnergy");
		resistanceListBase[2] = VSUtils.ReadAttrFloat(e_base,"resistanceExplosive");
		resistanceListBase[3] = VSUtils.ReadAttrFloat(e_base,"resistanceParticle");
		resistanceListBase[4] = VSUtils.ReadAttrFloat(e_base,"resistanceQuantum");
		
		// The level part needs both the level element and the part, and each addition is
		// truncated. Example: 2.5 per level at level 4 adds (int)7.5 = 7.
		if(e_levelup != null && part != null)
		{
			resistanceListBase[0] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "resistanceKinetic"));
			resistanceListBase[1] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "resistanceEnergy"));
			resistanceListBase[2] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "resistanceExplosive"));
			resistanceListBase[3] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "resistanceParticle"));
			resistanceListBase[4] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "resistanceQuantum"));
		}
	}

	/// <summary>
	/// Same steps as LoadUnit, using the shield attribute names.
	/// </summary>
	public void LoadShield(XmlElement e_base,XmlElement e_levelup,XmlElement e_starup,Part part)
	{
		resistanceListBase[0] = VSUtils.ReadAttrFloat(e_base,"shieldResistanceKinetic");
		resistanceListBase[1] = VSUtils.ReadAttrFloat(e_base,"shieldResistanceEnergy");
		resistanceListBase[2] = VSUtils.ReadAttrFloat(e_base,"shieldResistanceExplosive");
		resistanceListBase[3] = VSUtils.ReadAttrFloat(e_base,"shieldResistanceParticle");
		resistanceListBase[4] = VSUtils.ReadAttrFloat(e_base,"shieldResistanceQuantum");
		
		if(e_levelup != null && part != null)
		{
			resistanceListBase[0] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "shieldResistanceKinetic"));
			resistanceListBase[1] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "shieldResistanceEnergy"));
			resistanceListBase[2] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "shieldResistanceExplosive"));
			resistanceListBase[3] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "shieldResistanceParticle"));
			resistanceListBase[4] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "shieldResistanceQuantum"));
		}
	}

	/// <summary>
	/// Same steps as LoadUnit, using attribute names that start with ArmorResistance.
	/// </summary>
	public void LoadArmor(XmlElement e_base,XmlElement e_levelup,XmlElement e_starup,Part part)
	{
		resistanceListBase[0] = VSUtils.ReadAttrFloat(e_base,"ArmorResistanceKinetic");
		resistanceListBase[1] = VSUtils.ReadAttrFloat(e_base,"ArmorResistanceEnergy");
		resistanceListBase[2] = VSUtils.ReadAttrFloat(e_base,"ArmorResistanceExplosive");
		resistanceListBase[3] = VSUtils.ReadAttrFloat(e_base,"ArmorResistanceParticle");
		resistanceListBase[4] = VSUtils.ReadAttrFloat(e_base,"ArmorResistanceQuantum");
		
		if(e_levelup != null && part != null)
		{
			resistanceListBase[0] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "ArmorResistanceKinetic"));
			resistanceListBase[1] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "ArmorResistanceEnergy"));
			resistanceListBase[2] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "ArmorResistanceExplosive"));
			resistanceListBase[3] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "ArmorResistanceParticle"));
			resistanceListBase[4] += (int)((part.level-1) * VSUtils.ReadAttrFloat(e_levelup, "ArmorResistanceQuantum"));
		}
	}

	public void LoadCharUnit(Part part)
	{
		// A null part leaves the previous upgrade values in place; the same holds for the shield
		// and armor versions below.
		if(part != null)
		{
			resistanceListChar[0] = part.charList.GetCharGainFloat(CharType.ResistanceKinetic);
			resistanceListChar[1] = part.charList.GetCharGainFloat(CharType.ResistanceEnergy);
			resistanceListChar[2] = part.charList.GetCharGainFloat(CharType.ResistanceExplosive);
			resistanceListChar[3] = part.charList.GetCharGainFloat(CharType.ResistanceParticle);
			resistanceListChar[4] = part.charList.GetCharGainFloat(CharType.ResistanceQuantum);
		}
	}

	public void LoadCharShield(Part part)
	{
		if(part != null)
		{
			resistanceListChar[0] = part.charList.GetCharGainFloat(CharType.ShieldResistanceKinetic);
			resistanceListChar[1] = part.charList.GetCharGainFloat(CharType.ShieldResistanceEnergy);
			resistanceListChar[2] = part.charList.GetCharGainFloat(CharType.ShieldResistanceExplosive);
			resistanceListChar[3] = part.charList.GetCharGainFloat(CharType.ShieldResistanceParticle);
			resistanceListChar[4] = part.charList.GetCharGainFloat(CharType.ShieldResistanceQuantum);
		}
	}

	public void LoadCharArmor(Part part)
	{
		if(part != null)
		{
			resistanceListChar[0] = part.charList.GetCharGainFloat(CharType.ArmorResistanceKinetic);
			resistanceListChar[1] = part.charList.GetCharGainFloat(CharType.ArmorResistanceEnergy);
			resistanceListChar[2] = part.charList.GetCharGainFloat(CharType.ArmorResistanceExplosive);
			resistanceListChar[3] = part.charList.GetCharGainFloat(CharType.ArmorResistanceParticle);
			resistanceListChar[4] = part.charList.GetCharGainFloat(CharType.ArmorResistanceQuantum);
		}
	}
}
