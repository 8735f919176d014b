/*
 * Holds a weapon's percentage bonus against each of eight defence types. LoadBase sums fixed table
 * rows for the damage-type bits a weapon carries. LoadChar or LoadCharSimpleUnit reads upgrade
 * gains from a part's characteristic list, and Apply adds the two into antiList. ToInfoText
 * formats one entry as a localized line with the upgrade share shown in green.
 */
using System;

public class AntiList
{
	private const int defenceTypeCount = 8;
	private const int damageTypeCount = 14;
	
	public float[] antiList = new float[defenceTypeCount];
	
	public float this[int index]
	{
		get{
			return antiList[index];
		}
		set{
			antiList[index] = value;
		}
	}
	
	public int Length {get{return defenceTypeCount;}}

    /// <summary>
    /// Row i is used when bit 1 &lt;&lt; i is set, and each column is one defence type; rows
    /// written as new float[8] are all zeros. Rows are summed, so totals can fall below zero or
    /// rise above 100 when several bits are set.
    /// </summary>
    static float[][] damageTypeList = new float[14][]
 {
     new float[8] ,
     new float[8] {  25f,   0f,   0f,   0f,   0f,   0f,   0f,   0f },
     new float[8] {   0f,  25f,   0f,   0f,   0f,   0f,   0f,   0f },
     new float[8] {   0f,   0f,  25f,   0f,   0f,   0f,   0f,   0f },
     new float[8] {   0f,   0f,   0f,  25f,   0f,   0f,   0f,   0f },
     new float[8] {   0f,   0f,   0f,   0f,  25f,   0f,   0f,   0f },
     new float[8] {   0f,   0f,   0f,   0f,   0f,  25f,   0f,   0f },
     new float[8] {   0f,   0f,   0f,   0f,   0f,   0f,  25f,   0f },
     new float[8] ,
     new float[8] ,
     new float[8] {  75f,  75f,  75f,  75f,  75f,   0f, -75f,   0f },
     new float[8] {   0f,   0f,   0f,   0f,   0f, -50f, -50f,   0f },
     new float[8] {   0f,   0f,   0f,   0f,   0f, -50f,  75f,   0f },
     new float[8] { 100f, 100f, 100f, 100f, 100f,   0f,   0f,   0f }
 };
 
 	/// <summary>
 	/// Rounds to at most two decimals and drops trailing zeros, so 12.5f prints as 12.5 and 25f as
 	/// 25.
 	/// </summary>
 	private string F2(float v)
 	{
        return string.Format("{0}", Math.Round((double)v, 2));
 	}
 	
	public string ToInfoText(int i)
	{
		// Values between -0.001 and 0.0001 count as zero, and null is returned instead of a line.
		if(antiList[i] < 0.0001f && antiList[i] > -0.001f)
			return null;
		
		string name = string.Empty;
		switch(i)
		{
			case 0: name = CibaLocalization.Get ("WeaponAnti", "AntiMini");break;
			case 1: name = CibaLocalization.Get ("WeaponAnti", "AntiLight");break;
			case 2: name = CibaLocalization.Get ("WeaponAnti", "AntiMiddle");break;
			case 3: name = CibaLocalization.Get ("WeaponAnti", "AntiHeavy");break;
			case 4: name = CibaLocalization.Get ("WeaponAnti", "AntiSuper");break;
			case 5: name = CibaLocalization.Get ("WeaponAnti", "AntiBuilding");break;
			case 6: name = CibaLocalization.Get ("WeaponAnti", "AntiShield");break;
			case 7: name = CibaLocalization.Get ("WeaponAnti", "AntiArmor");break;
		}
		
		// Example: antiList[i] = 30 with antiListChar[i] = 5 gives "+30%(+5%)" with the bracket in
		// green. Negative values keep their own minus sign, and a zero or negative upgrade part is
		// left out.
		string text = (antiList[i] > 0f ? "+"  + F2(antiList[i]) : F2(antiList[i])) + "%"
			+ (antiListChar[i]>0f?(string.Format("<color=#00ff00ff>(+{0}%)</color>", F2(antiListChar[i]))):(string.Empty));
		return name + " " + text;
	}
	
	/// <summary>
	/// Each entry is split into a table part (Base) and a characteristic part (Char); antiList
	/// holds their sum after Apply.
	/// </summary>
	public float[] antiListBase = new float[defenceTypeCount];
	public float[] antiListChar = new float[defenceTypeCount];
	
	/// <summary>
	/// Only the combined values are copied; the copy's base and upgrade arrays start at zero.
	/// </summary>
	public AntiList Copy()
	{
		AntiList a = new AntiList();
		Array.Copy(antiList, a.antiList, defenceTypeCount);
		return a;
	}
	
	/// <summary>
	/// Run this after LoadBase and LoadChar, so both halves are current.
	/// </summary>
	public void Apply()
	{
		for(int i=0;i<antiList.Length;i++)
		{
			antiList[i] = antiListBase[i] + antiListChar[i];
		}
	}

    /// <summary>
    /// Clears the base values, then adds the row of each of the 14 bit positions set in damageType;
    /// higher bits are ignored. Example: bits 1 and 10 give column 0 = 25 + 75 = 100 and column 6 =
    /// 0 - 75 = -75.
    /// </summary>
    public void LoadBase(DamageType damageType)
    {
        for (int j = 0; j < antiList.Length; j++)
        {
            antiListBase[j] = 0;
        }
        for (int i = 0; i < damageTypeCount; i++)
        {
            if ((damageType & (DamageType)(1 << i))!=0)
            {
                for (int j = 0; j < defenceTypeCount; j++)
                {
                    antiListBase[j] += damageTypeList[i][j];
                }
            }
        }
    }
	
    /// <summary>
    /// For each of bits 1 to 4 that is set, this appends one global characteristic worth tech value
    /// times tech count to part.charList, using CharType 1701 + k - 1. It then reads all gains
    /// through LoadChar. Each call appends again.
    /// </summary>
    public void LoadCharSimpleUnit(Part part,DamageType damageType)
    {
    	int i = VSWorldData.tech.GetTech (VSTechType.CommonAntiDamageAdd);
		VSTech tech = VSTechDefine.Get(VSTechType.CommonAntiDamageAdd);
		float antiAdd = tech.value * i;
		for(int k=1;k<=4;k++)
		{
			if ((damageType & (DamageType)(1 << k))!=0)
			{
				CharType weaponAntiTypes = (CharType)(1701+(k-1));
				Characteristic characteristic = new Characteristic(TechCharProvider.inst, weaponAntiTypes, antiAdd, CharScope.Global, TechCharProvider.Remark(), null, null);
                part.charList.Add(characteristic);
			}
		}

		LoadChar(part);
    }
	
	/// <summary>
	/// Each defence type passes its own CharType and the all-hull CharType to GetCharGainFloat2.
	/// The DefenceType values used as indices must stay within 0 to 7 to fit the array.
	/// </summary>
	public void LoadChar(Part part)
	{
        antiListChar[(int)DefenceType.Mini] = part.charList.GetCharGainFloat2(CharType.WeaponAntiMini, CharType.WeaponAntiAllHull);
        antiListChar[(int)DefenceType.Light] = part.charList.GetCharGainFloat2(CharType.WeaponAntiLight, CharType.WeaponAntiAllHull);
        antiListChar[(int)DefenceType.Middle] = part.charList.GetCharGainFloat2(CharType.WeaponAntiMiddle, CharType.WeaponAntiAllHull);
        antiListChar[(int)DefenceType.Heavy] = part.charList.GetCharGainFloat2(CharType.WeaponAntiHeavy, CharType.WeaponAntiAllHull);
        antiListChar[(int)DefenceType.Super] = part.charList.GetCharGainFloat2(CharType.WeaponAntiSuper, CharType.WeaponAntiAllHull);
        antiListChar[(int)DefenceType.Building] = part.charList.GetCharGainFloat2(CharType.WeaponAntiBuilding, CharType.WeaponAntiAllHull);
        antiListChar[(int)DefenceType.Shield] = part.charList.GetCharGainFloat2(CharType.WeaponAntiShield, CharType.WeaponAntiAllHull);
        antiListChar[(int)DefenceType.Armor] = part.charList.GetCharGainFloat2(CharType.WeaponAntiArmor, CharType.WeaponAntiAllHull);
    }
}
