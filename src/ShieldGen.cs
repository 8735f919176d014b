/*
 * A part component that reads shield, unit-stat and engine gains for its part from XML
 * definitions, keyed by the object's name. It feeds them into the owning unit's aggregated info.
 * When no unit is linked, it can still build a standalone ShieldInfo to describe the part.
 */
using UnityEngine;
using System.Xml;

/// <summary>
/// 兼容之前的XML配置
/// </summary>
public class ShieldGen : PartImp
{
    private Unit m_myUnit = null;
    private ShieldGainInfo shieldGainInfo = new ShieldGainInfo();
    private UnitGainInfo m_Info = new UnitGainInfo();
    private EngineGainInfo m_EngineGainInfo = new EngineGainInfo();

    /// <summary>
    /// MC_CalAttributeAtPart、MC_CalAttributeAtUnit是模块的重算gen方法
    /// </summary>
    public void MC_CalAttributeAtPart()
    {
        Part p = GetComponent<Part>();
        m_myUnit = p.unit;
        XmlElement attrBase = PartDefine.GetBaseAttrInfo(transform.name);
        XmlElement attrLevelup = PartDefine.GetLevelUpAdd(transform.name);
        XmlElement attrStarup = PartDefine.GetStarUpAdd(transform.name);
        m_Info.Load(attrBase, attrLevelup, attrStarup, p);
        m_EngineGainInfo.Load(attrBase, attrLevelup, attrStarup, p);
        shieldGainInfo.Load(attrBase, attrLevelup, attrStarup, p);
        if (m_myUnit != null)
        {
            m_myUnit.shieldInfo.ShieldEnable();
            m_myUnit.shieldInfo.LoadChar(p);
            m_myUnit.mainInfo.Add(m_Info, false);
            m_myUnit.engine.Add(m_EngineGainInfo, false);
            m_myUnit.shieldInfo.Add(shieldGainInfo, true);
        }
    }

    /// <summary>
    /// Used when the component sits on the unit itself: it only enables the shield and loads
    /// modifiers, and adds no gain values.
    /// </summary>
    public void MC_CalAttributeAtUnit()
    {
        Part p = GetComponent<Part>();
        m_myUnit = GetComponent<Unit>();
        if (m_myUnit != null)
        {
            m_myUnit.shieldInfo.ShieldEnable();
            m_myUnit.shieldInfo.LoadChar(p);
        }
    }

    /// <summary>
    /// Before any recalculation has linked a unit, it previews just this part's stats through a
    /// temporary ShieldInfo.
    /// </summary>
    public void MC_WriteInfoText(PartInfoText pi)
    {
        if (m_myUnit == null)
        {
            ShieldInfo shieldInfo = new ShieldInfo();
            shieldInfo.LoadChar(GetComponent<Part>());
            shieldInfo.Add(shieldGainInfo, true);
            shieldInfo.ToInfoText(pi);
        }
        else
        {
            m_myUnit.shieldInfo.ToInfoText(pi);
        }
    }
}
