/*
 * CharTypeValueHelper rounds and formats characteristic values. A fixed set of CharType values
 * counts as whole numbers, and every other type is kept to two decimals; the lookup table is built
 * lazily on first use. CharAppliable.ApplyCheck decides from the numeric range of a CharType
 * whether that characteristic applies to a given part, checking bullet ranges first, then weapon
 * ranges, then the thousands digit for other parts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

internal class CharTypeValueHelper
{
    public enum CharValueType
    {
        Int = 0,
        Float2
    }

    static Dictionary<CharType, CharValueType> dict = null;
    /// <summary>
    /// Builds the table once; later calls return early.
    /// </summary>
    static void _Init()
    {
        if (dict != null)
        {
            return;
        }

        dict = new Dictionary<CharType, CharValueType>();
        dict.Add(CharType.HpAdd, CharValueType.Int);
        dict.Add(CharType.DefenceAdd, CharValueType.Int);
        dict.Add(CharType.MoveSpeedAdd, CharValueType.Int);
        dict.Add(CharType.PowerSupplyAdd, CharValueType.Int);
        dict.Add(CharType.WeaponAttackAdd, CharValueType.Int);
        dict.Add(CharType.ArmorAdd, CharValueType.Int);
        dict.Add(CharType.ArmorHpAdd, CharValueType.Int);
        dict.Add(CharType.ShieldHpAdd, CharValueType.Int);
        dict.Add(CharType.ShieldDefenceAdd, CharValueType.Int);

        dict.Add(CharType.SkillLevelAdd, CharValueType.Int);
        dict.Add(CharType.SkillSpecifiedLevelAdd, CharValueType.Int);
        dict.Add(CharType.CommonLevelAdd, CharValueType.Int);
    }

    /// <summary>
    /// Types not in the table default to two decimals. Example: 3 × 1.5 = 4.5 for an Int type
    /// becomes 4, because RoundToInt rounds halves to even; 1 × 0.3333 for any other type becomes
    /// 0.33.
    /// </summary>
    public static float Factor(CharType type, float value, float factor)
    {
        if (dict == null)
        {
            _Init();
        }

        CharValueType charValueType = CharValueType.Float2;
        if (dict.ContainsKey(type))
        {
            charValueType = dict[type];
        }

        switch (charValueType)
        {
            case CharValueType.Float2:
                return (float)Math.Round(value * factor, 2);
            case CharValueType.Int:
                return Mathf.RoundToInt(value * factor);
            default:
                return (float)(value * factor);
        }
    }

    /// <summary>
    /// Int types are truncated, not rounded, so 2.9 shows as "2"; other types show at most two
    /// decimals.
    /// </summary>
    public static string Format(CharType type, float value)
    {
        if (dict == null)
        {
            _Init();
        }

        CharValueType charValueType = CharValueType.Float2;
        if (dict.ContainsKey(type))
        {
            charValueType = dict[type];
        }

        switch (charValueType)
        {
            case CharValueType.Float2:
                return string.Format("{0}", Math.Round(value, 2));
            case CharValueType.Int:
                return ((int)value).ToString();
            default:
                return string.Empty;
        }
    }
}

public class CharAppliable{
    /// <summary>
    /// Bullet ranges come first and apply to any part type: above 11000 always applies; 10001-10099
    /// applies to parts with any skill; 10101-10999 applies only when targetName is non-empty and
    /// in the part's skill list.
    /// </summary>
    public static bool ApplyCheck(Part part, CharType ch, string targetName) {
        int chv = (int)ch;
        // modes for Bullets
        if (chv > 11000) return true; // the Bullet itself
        if (chv > 10000 && chv < 10100 && part.skillInfoList.Count > 0) return true; // the Bullet itself
        if (chv > 10100 && chv < 11000 && targetName != null && targetName != string.Empty && part.skillInfoList.Contain(targetName)) {
            return true;
        }

        // For weapons
        if (part.partType == PartType.Weapon) {
            if (chv < 1000 || chv > 2000) return false;
            if (chv < 1800) return true; // weapons
            AttackMode mode = (part.partImp as Weapon).attackMode;
            if (mode == AttackMode.Normal || mode == AttackMode.Cooldown) {
                if (chv < 1900) return true;
            }
            if (mode == AttackMode.DPC && chv > 1900) return true;
            return false;
        }

        // for other parts
        if (chv < 4000) {
            // The thousands digit selects the part type. Example: 2500 becomes PartType 2 and
            // applies only to parts of that type.
            PartType type = (PartType)(chv / 1000);
            return part.partType == type;
        }

        return false; 
    }

    // for simple unit, the char must be something else
    public static bool ApplyCheckSimpleUnit(Unit unit, CharType ch, string targetName) {
        return true;
    }
}
