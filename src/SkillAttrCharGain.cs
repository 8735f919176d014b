/*
 * Character bonuses for skill attributes are stored as flat and percent values keyed by attribute
 * name, and callers get back the bonus only, not the total.
 */
using System.Collections.Generic;

public class SkillAttrCharGain
{
    public Dictionary<string, float> attrAdd = new Dictionary<string, float>();
    public Dictionary<string, float> attrAddPercent = new Dictionary<string, float>();

    /// <summary>
    /// Example: base 8 with add 2 and percent 25 returns 2 + 2 = 4. A missing key counts as 0.
    /// </summary>
    public float GetAttrGain(string attrName, float baseValue)
    {
        float add = 0;
        float addPercent = 0;
        attrAdd.TryGetValue(attrName, out add);
        attrAddPercent.TryGetValue(attrName, out addPercent);
        return add + baseValue * (addPercent / 100f);
    }

    /// <summary>
    /// Same sum as GetAttrGain, truncated toward zero when cast to int.
    /// </summary>
    public int GetAttrGainInt(string attrName, int baseValue)
    {
        float add = 0;
        float addPercent = 0;
        attrAdd.TryGetValue(attrName, out add);
        attrAddPercent.TryGetValue(attrName, out addPercent);
        return (int)(add + baseValue * (addPercent / 100f));
    }

    public void Clear()
    {
        attrAdd.Clear();
        attrAddPercent.Clear();
    }
}
