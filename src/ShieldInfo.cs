/*
 * Shield stats are accumulated for one unit and turned into final values on a Shield. Add sums
 * non-main part gains into Base fields and stores the main part's gains as Self. LoadChar fills
 * flat and percent modifiers from a part's character list. Apply then derives the Char bonuses and
 * writes the totals, so it must come after those calls. ShieldGainInfo holds one part's values
 * read from XML with level and star growth.
 */
using UnityEngine;
using System.Xml;

/// <summary>
/// 盾信息.
/// </summary>
public class ShieldInfo
{
    public float shieldRadiusX = 0f;          //盾的宽度
    public float shieldRadiusY = 0f;          //盾的高度
    public float shieldOffsetX = 0f;
    public float shieldOffsetY = 0f;
    public bool shieldEnable = false;           //是否有盾
    /// <summary>
    /// Naming across these fields: Base is the sum of non-main parts, Self is the main part, Add
    /// and AddPercent come from character modifiers, and Char is the bonus that Apply computes from
    /// them.
    /// </summary>
    public int hpBase = 0;
    public int hpAdd = 0;
    public float hpAddPercent = 0;
    public int hpChar = 0;
    public int hpSelf = 0;
    public int defenceBase = 0;
    public int defenceAdd = 0;
    public float defenceAddPercent = 0;
    public int defenceChar = 0;
    public int defenceSelf = 0;
    public float rpsBase = 0f;
    public float rpsAdd = 0f;
    public float rpsChar = 0f;
    public float rpsSelf = 0f;
    public ResistanceListInfo resistanceListInfo = new ResistanceListInfo();
    private float sizeScale = 1;

    public ShieldInfo()
    {
    }

    #region 读入

    /// <summary>
    /// Radii left at zero here are resolved by Shield.Init.
    /// </summary>
    public void LoadInfo(XmlElement e)
    {
        shieldRadiusX = VSUtils.ReadAttrFloat(e, "shieldRadiusX");
        shieldRadiusY = VSUtils.ReadAttrFloat(e, "shieldRadiusY");
        shieldOffsetX = VSUtils.ReadAttrFloat(e, "shieldOffsetX");
        shieldOffsetY = VSUtils.ReadAttrFloat(e, "shieldOffsetY");
    }

    public void LoadInfoForSimpleUnit(XmlElement mf)
    {
        shieldRadiusX = VSUtils.ReadAttrFloat(mf, "shieldRadiusX");
        shieldRadiusY = VSUtils.ReadAttrFloat(mf, "shieldRadiusY");
        shieldOffsetX = VSUtils.ReadAttrFloat(mf, "shieldOffsetX");
        shieldOffsetY = VSUtils.ReadAttrFloat(mf, "shieldOffsetY");
    }

    #endregion

    /// <summary>
    /// Example: hpSelf 100, hpBase 50, hpAddPercent 20 and hpAdd 10 give hpChar (int)(150 * 0.2 +
    /// 10) = 40, so shield.hp is 190. rps takes no percent bonus. A disabled shield gets zeros and
    /// no resistances, but its geometry is always copied.
    /// </summary>
    public void Apply(Shield shield)
    {
        hpChar = (int)((hpSelf + hpBase) * (hpAddPercent / 100.0f) + hpAdd);
        defenceChar = (int)((defenceSelf + defenceBase) * (defenceAddPercent / 100.0f) + defenceAdd);
        rpsChar = rpsAdd;
        if (!shieldEnable)
        {
            shield.hp = 0;
            shield.defence = 0;
            shield.rps = 0;
        }
        else
        {
            shield.hp = hpChar + hpBase + hpSelf;
            shield.defence = defenceBase + defenceChar + defenceSelf;
            shield.rps = rpsBase + rpsChar + rpsSelf;
            resistanceListInfo.Apply(shield.resistanceList);
        }

        shield.shieldRadiusX = this.shieldRadiusX;
        shield.shieldRadiusY = this.shieldRadiusY;
        shield.shieldOffsetX = this.shieldOffsetX;
        shield.shieldOffsetY = this.shieldOffsetY;
        shield.sizeScale = sizeScale;
    }

    public void ShieldEnable()
    {
        shieldEnable = true;
    }

    /// <summary>
    /// The main part replaces the Self values, so only the last main part added counts. Every other
    /// part accumulates into Base.
    /// </summary>
    public void Add(ShieldGainInfo other, bool isMain = false)
    {
        if (isMain)
        {
            hpSelf = other.hpBase;
            defenceSelf = other.defenceBase;
            rpsSelf = other.rpsBase;
        }
        else
        {
            hpBase += other.hpBase;
            defenceBase += other.defenceBase;
            rpsBase += other.rpsBase;
        }
    }

    /// <summary>
    /// Overwrites the modifiers rather than summing them. A null part leaves the previous values in
    /// place.
    /// </summary>
    public void LoadChar(Part part)
    {
        if (part != null)
        {
            defenceAdd = part.charList.GetCharGainInt(CharType.ShieldDefenceAdd);
            defenceAddPercent = part.charList.GetCharGainFloat(CharType.ShieldDefenceAddPercent);
            hpAdd = part.charList.GetCharGainInt(CharType.ShieldHpAdd);
            hpAddPercent = part.charList.GetCharGainFloat(CharType.ShieldHpAddPercent);
            rpsAdd = part.charList.GetCharGainFloat(CharType.ShieldRpsAdd);

            resistanceListInfo.LoadCharShield(part);
        }
    }

    /// <summary>
    /// Resets the stat fields only; geometry, resistances and sizeScale keep their values.
    /// </summary>
    public void Clear()
    {
        shieldEnable = false;
        hpSelf = 0;
        defenceSelf = 0;
        rpsSelf = 0;
        hpBase = 0;
        defenceBase = 0;
        rpsBase = 0;
        hpAdd = 0;
        hpAddPercent = 0;
        defenceAdd = 0;
        defenceAddPercent = 0;
        rpsAdd = 0;
        hpChar = 0;
        defenceChar = 0;
        rpsChar = 0;
    }

    /// <summary>
    /// Shows the Base and Char parts of a total; Self is not listed. Example: a total of 190 with b
    /// 50 and c 40 shows "190(+50+40)", with the Char part in green. Parts that aren't positive are
    /// omitted.
    /// </summary>
    private string BaseChar(int b, int c)
    {
        if (b > 0 && c > 0)
            return string.Format("<color=#00ff00ff>(</color>+{0}<color=#00ff00ff>+{1})</color>", b, c);
        else if (b > 0)
            return string.Format("(+{0})", b);
        else if (c > 0)
            return string.Format("<color=#00ff00ff>(+{0})</color>", c);
        else
            return string.Empty;
    }

    private string BaseChar(float b, float c)
    {
        if (b > 0 && c > 0)
            return string.Format("<color=#00ff00ff>(</color>+{0}<color=#00ff00ff>+{1})</color>", F(b), F(c));
        else if (b > 0)
            return string.Format("(+{0})", F(b));
        else if (c > 0)
            return string.Format("<color=#00ff00ff>(+{0})</color>", F(c));
        else
            return string.Empty;
    }

    /// <summary>
    /// Rounds to a whole number. Math.Round rounds halves to even by default, so 2.5 shows as 2.
    /// </summary>
    private string F(float v)
    {
        return string.Format("{0}", System.Math.Round(v, 0));
    }

    /// <summary>
    /// Char values come from the last Apply, so text shown before Apply shows totals without
    /// modifier bonuses.
    /// </summary>
    public void ToInfoText(PartInfoText pi)
    {
        pi.Add(CibaLocalization.Get("DefenceType", "Name") + " " + CibaLocalization.Get("DefenceType", "Shield"), string.Empty);
        for (int i = 0; i < resistanceListInfo.Length; ++i)
        {
            pi.Add(resistanceListInfo.ToInfoText(i), string.Empty);
        }
        if (hpBase + hpChar + hpSelf > 0)
            pi.Add(Const.AttributeText("ShieldHp", (hpBase + hpChar + hpSelf).ToString() + BaseChar(hpBase, hpChar)), string.Empty);
        if (defenceBase + defenceChar + defenceSelf > 0)
            pi.Add(Const.AttributeText("ShieldDefence", (defenceBase + defenceChar + defenceSelf).ToString() + BaseChar(defenceBase, defenceChar)), string.Empty);
        if (rpsBase + rpsChar + rpsSelf > 0)
            pi.Add(Const.AttributeText("ShieldRps", F((rpsBase + rpsChar + rpsSelf)) + BaseChar(rpsBase, rpsChar)), string.Empty);
    }

    public string ToHpText()
    {
        return Const.AttributeText("ShieldHp", (hpBase + hpChar + hpSelf).ToString() + BaseChar(hpBase, hpChar));
    }

    public string ToDefenceText()
    {
        return Const.AttributeText("ShieldDefence", (defenceBase + defenceChar + defenceSelf).ToString() + BaseChar(defenceBase, defenceChar));
    }

    public string ToRpsText()
    {
        return Const.AttributeText("ShieldRps", F((rpsBase + rpsChar + rpsSelf)) + BaseChar(rpsBase, rpsChar));
    }
}

public class ShieldGainInfo
{
    public int hpBase = 0;
    public int defenceBase = 0;
    public float rpsBase = 0f;

    public ShieldGainInfo()
    {
    }

    /// <summary>
    /// Example: level 3 with a level-up shieldHp of 12.5 adds (int)(2 * 12.5) = 25. Each growth
    /// term is truncated to an int, rps included. Level and star growth are applied only when both
    /// the level-up node and the part are present.
    /// </summary>
    public void Load(XmlElement e_base, XmlElement e_levelup, XmlElement e_starup, Part part)
    {
        hpBase = VSUtils.ReadAttrInt(e_base, "shieldHp");
        defenceBase = VSUtils.ReadAttrInt(e_base, "shieldDefence");
        rpsBase = VSUtils.ReadAttrFloat(e_base, "shieldRps");
        if (e_levelup != null && part != null)
        {
            hpBase += (int)((part.level - 1) * VSUtils.ReadAttrFloat(e_levelup, "shieldHp"));
            defenceBase += (int)((part.level - 1) * VSUtils.ReadAttrFloat(e_levelup, "shieldDefence"));
            rpsBase += (int)((part.level - 1) * VSUtils.ReadAttrFloat(e_levelup, "shieldRps"));

            hpBase += (int)(part.star * VSUtils.ReadAttrFloat(e_starup, "shieldHp"));
            defenceBase += (int)(part.star * VSUtils.ReadAttrFloat(e_starup, "shieldDefence"));
            rpsBase += (int)(part.star * VSUtils.ReadAttrFloat(e_starup, "shieldRps"));
        }
    }

    public void ToInfoText(PartInfoText pi)
    {
        if (hpBase > 0)
            pi.Add(Const.AttributeText("ShieldHp", hpBase.ToString()), string.Empty);
        if (defenceBase > 0)
            pi.Add(Const.AttributeText("ShieldDefence", defenceBase.ToString()), string.Empty);
        if (rpsBase > 0)
            pi.Add(Const.AttributeText("ShieldRps", rpsBase.ToString()), string.Empty);
    }
}
