/*
 * Skills are built by looking up their definition nodes and type name, creating that type by
 * reflection and initializing it.
 */
using UnityEngine;
using System.Xml;

public class SkillFactory
{

    /// <summary>
    /// 构造技能实例
    /// </summary>
    /// <param name="name"></param>
    /// <param name="level"></param>
    /// <param name="u"></param>
    /// <returns></returns>
    public static Skill Create(string name, int level, int star, Unit u, Part p, float cdReducePercent = 0f, SkillAttrCharGain attrCharGain = null)
    {
        string fullTypeName;
        XmlElement skillModel;
        XmlElement skillBaseAttrNode;
        XmlElement skillLevelUpAddNode;
        XmlElement skillStarUpAddNode;
        SkillDefine.GetSkillInfo(name, out skillModel, out skillBaseAttrNode, out skillLevelUpAddNode, out skillStarUpAddNode, out fullTypeName);
        // Names with no type or marked "SkillShowOnly" yield null, meaning the skill has no
        // runtime behaviour.
        if (fullTypeName == string.Empty || fullTypeName == "SkillShowOnly")
            return null;

        try
        {
            // Type.GetType with a name that isn't assembly-qualified only searches the calling
            // assembly and the core library. An unresolved name makes CreateInstance throw, which
            // lands in the catch.
            Skill ret = (Skill)System.Activator.CreateInstance(System.Type.GetType(fullTypeName));
            ret.Init(name, skillModel, skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, level, star, u, p, cdReducePercent, attrCharGain);
            return ret;
        }
        catch (System.Exception e)
        {
            Debug.LogError("Create Skill fail : " + name + ":" + e.Message);
            // The error is logged with the skill name and then rethrown, so callers still see the
            // failure.
            throw e;
        }
    }
}
