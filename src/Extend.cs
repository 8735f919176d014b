/*
 * Extension part component that, once MC_CalAttributeAtPart runs, loads its unit and engine gains
 * from XML definitions keyed by the object's name and adds them to the owning unit. Start and
 * MC_GetFlameEffect read the cached unit's faction, so that call must come first.
 */
using UnityEngine;
using System.Xml;

public enum ExtendType
{
    Main, // ノーマル
    Assistance, // 援護
    BackAttack, // 後方攻撃
    Main2, // 翼（機体パーツと同じ）
}

public class Extend : PartImp
{
    public ExtendType extendType;

    private Unit m_myUnit;

    private UnitGainInfo m_Info = new UnitGainInfo();
    private EngineGainInfo m_EngineGainInfo = new EngineGainInfo();

    public bool broken = false; // パーツの破損状態

    public Extend()
    {

    }

    void Start()
    {
        if (Common.gameState == GameState.Sector)
        {
            EffectManager.CreateChildrenEffect(gameObject, m_myUnit.faction);

        }
    }

    /// <summary>
    /// The engine gain is added with isMain false, so it counts toward the unit engine's own speed.
    /// </summary>
    public void MC_CalAttributeAtPart()
    {
        Part part = GetComponent<Part>();
        m_myUnit = part.unit;

        XmlElement e = PartDefine.GetBaseAttrInfo(transform.name);
        XmlElement e_levelup = PartDefine.GetLevelUpAdd(transform.name);
        XmlElement e_starup = PartDefine.GetStarUpAdd(transform.name);
        m_EngineGainInfo.Load(e, e_levelup, e_starup, part);
        m_Info.Load(e, e_levelup, e_starup, part);

        // Without a unit, the gains are still loaded for the info text but are added nowhere.
        if (m_myUnit != null)
        {
            m_myUnit.mainInfo.Add(m_Info);
            m_myUnit.engine.Add(m_EngineGainInfo);
        }
    }

    public void MC_WriteInfoText(PartInfoText pi)
    {
        m_Info.ToInfoText(pi);
    }

    public void MC_GetFlameEffect(FlameCtrl flame)
    {
        flame.AddEffect(transform, m_myUnit.faction);
    }

    void Update()
    {
        if (m_myUnit == null)
            return;

        if (Common.pause) return;
        if (broken) return;
    }
}
