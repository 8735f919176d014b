/*
 * Computes one part's move-speed gain from XML base, level-up and star-up values and writes it as
 * an info line.
 */
using UnityEngine;
using System.Xml;

public class EngineGainInfo
{
    public float moveSpeedBase;

    public void Load(XmlElement e, XmlElement e_levelup, XmlElement e_starup, Part part)
    {
        moveSpeedBase = VSUtils.ReadAttrFloat(e, "moveSpeed");
        if (part != null)
        {
            // The level and star bonuses are truncated separately: level 3 with a level-up value
            // of 2.5 adds 5, and star 1 with a star-up value of 0.7 adds 0.
            moveSpeedBase += (int)((part.level - 1) * VSUtils.ReadAttrFloat(e_levelup, "moveSpeed"));
            moveSpeedBase += (int)(part.star * VSUtils.ReadAttrFloat(e_starup, "moveSpeed"));
        }
    }

    // UI
    public void ToInfoText(PartInfoText pi)
    {
        if (moveSpeedBase > 0) pi.Add(Const.AttributeText("MoveSpeed", "" + moveSpeedBase), string.Empty);
    }
}
