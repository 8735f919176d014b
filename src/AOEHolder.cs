/*
 * Component placed on a unit that holds a skill-loaded AttackInfo and spawns an area attack on
 * demand. Init reads the attack from the skill XML nodes and caches the sibling Unit's faction,
 * style and player id. StartAOE then asks BulletManager to create the effect named aoeName at the
 * unit's position, so Init must be called first.
 */
using System.Xml;
using UnityEngine;

public class AOEHolder : MonoBehaviour {
    /// <summary>
    /// Name passed to BulletManager.CreateAOE to choose which effect to spawn.
    /// </summary>
    public string aoeName = "AOEDemolition";

    protected Style m_Style;
    protected int m_Faction;
    protected int m_PlayerId;

    private AttackInfo m_Info = new AttackInfo();

    public AttackInfo attackInfo
    {
        get { return m_Info; }
    }
    
	public void Init(XmlElement baseNode, XmlElement levelUpAddNode, XmlElement starUpAddNode, Part partSkillOn, int skillLevel, int skillStar, SkillAttrCharGain attrCharGain)
	{
		Part part = GetComponent<Part>();
        m_Info.LoadSkill(baseNode, levelUpAddNode, starUpAddNode, partSkillOn, skillLevel, skillStar,  attrCharGain);

        m_Faction = GetComponent<Unit>().faction;
		m_Style = GetComponent<Unit>().style;

        m_PlayerId = GetComponent<Unit>().playerId;
	}

    public void StartAOE()
    {
        BulletManager.CreateAOE(aoeName, transform.position, m_Info, GetComponent<Unit>(), m_Faction, m_PlayerId);
    }

    public void OnDestroy()
    {
    }
}
