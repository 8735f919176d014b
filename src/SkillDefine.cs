/*
 * Looks up skill definitions in one XML document, where each skill is a child of the SkillDefine
 * root named after the skill. Init must run first.
 */
using System.Xml;
using CibaExtend;

public class SkillDefine {
    private static XmlDocument m_DefineDoc;
    public static void Init() {
        m_DefineDoc = VSUtils.LoadFromAsset.Invoke("Data/Define/SkillDefine");
    }
    /// <summary>
    /// Returns the skill's AllowDrivers child, or null if it has none. The skill itself must exist,
    /// since nodeSkill is used without a null check.
    /// </summary>
    public static XmlElement GetSkillName(string name) {
        string xPath = "/SkillDefine/" + name;
        var nodeSkill = (XmlElement)m_DefineDoc.SelectSingleNode(xPath);
        var nameNode = (XmlElement)nodeSkill.SelectSingleNode("AllowDrivers");
        return nameNode;
    }
    public static void GetSkillInfo(string name, out XmlElement skillNode, out XmlElement skillBaseAttrNode, out XmlElement skillLevelUpAddNode, out XmlElement skillStarUpAddNode, out string scriptName) {
        string xPath = "/SkillDefine/" + name;
        skillBaseAttrNode = null;
        skillLevelUpAddNode = null;
        skillStarUpAddNode = null;
        skillNode = (XmlElement)m_DefineDoc.SelectSingleNode(xPath);
        if(skillNode != null && skillNode.HasAttribute("class")) {
            scriptName = skillNode.GetAttribute("class");
        }
        else {
            scriptName = string.Empty;
        }
        // With no skill node, every out stays null and scriptName is empty. A skill without a
        // BaseAttr child uses its own element as the base attributes.
        if(skillNode != null) {
            skillBaseAttrNode = (XmlElement)skillNode.SelectSingleNode("BaseAttr");
            skillStarUpAddNode = (XmlElement)skillNode.SelectSingleNode("StarUpAdd");
            skillLevelUpAddNode = (XmlElement)skillNode.SelectSingleNode("LevelUpAdd");
            if(skillBaseAttrNode == null) {
                skillBaseAttrNode = skillNode;
            }
        }
    }
}
