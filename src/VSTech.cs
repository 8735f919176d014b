/*
 * Loads tech definitions from an asset and turns a tech level into global characteristics on
 * units. VSTechDefine.Init loads the list and then fills VSTechFunc's static table. That table
 * maps each tech type to the characteristic types it grants and says whether they go to a defence
 * type or to named units. RunTechCharFunc finds the tech's definition, scales its value by level
 * and adds the resulting characteristics to the given GlobalChars. Init has to run before any
 * RunTechCharFunc call, and only once, because the table is filled with Dictionary.Add, which
 * throws on a repeated key.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public enum VSTechClassify
{
    Unit,
    BaseTurret,
    MilitarySkill,
    Special,
}
/// <summary>
/// One tech definition read from XML attributes. value and value2 are per-level amounts used for
/// the first and second characteristic type of its function.
/// </summary>
public class VSTech
{
    [XmlAttribute]
    public VSTechType type;
    [XmlAttribute]
    public VSTechClassify classify;
    [XmlAttribute]
    public int maxLevel;
    [XmlAttribute]
    public float value;
    [XmlAttribute]
    public float value2;

    [XmlAttribute]
    public string front = string.Empty;

    //前置条件
    [XmlAttribute]
    public int frontParam;
}

[XmlRootAttribute("VSTechDefine")]
public class VSTechDefine
{
    /// <summary>
    /// Set by Init; Get and RunTechCharFunc read it.
    /// </summary>
    public static VSTechDefine inst;

    [XmlElementAttribute("Tech")]
    public List<VSTech> techs = new List<VSTech>();

    public static void Init()
    {
        string url = "Data/Define/TechDefine";
        inst = DataUtils.LoadDataFromAsset<VSTechDefine>(url, true);
        VSTechFunc.Init();
    }

    /// <summary>
    /// Returns the first definition with this type, or null when none matches.
    /// </summary>
    public static VSTech Get(VSTechType techType)
    {
        return inst.techs.Find(x=>x.type == techType);
    }

    public static void RunTechCharFunc(VSTechType techType,int techLevel, GlobalChars chars)
    {
        VSTech tech = Get(techType);
        VSTechFunc.RunTechCharFunc(tech, techLevel, chars);

    }
}

/// <summary>
/// Describes what a tech affects. target picks between defenceType and the name array, and chars
/// lists one or two characteristic types, paired with value and value2.
/// </summary>
public class VSTechFuncDefine
{
    public CharType[] chars;
    public DefenceType defenceType;
    public string[] name;
    public VSTechFuncTarget target;
}
public class VSTechFunc
{
    private static Dictionary<VSTechType, VSTechFuncDefine> func = new Dictionary<VSTechType, VSTechFuncDefine>();


    /// <summary>
    /// Techs with no table entry are ignored. Values grow linearly with level, e.g. value 0.05 at
    /// level 3 gives 0.15. For a Name target, the same Characteristic object is added to every
    /// listed name.
    /// </summary>
    public static void RunTechCharFunc(VSTech tech, int techLevel, GlobalChars chars)
    {
        VSTechFuncDefine define;
        if(func.TryGetValue(tech.type , out define))
        {
            float value = tech.value * techLevel;
            Characteristic characteristic = new Characteristic(TechCharProvider.inst, define.chars[0], value, CharScope.Global, TechCharProvider.Remark(), null, null);
            if (define.target == VSTechFuncTarget.DefenceType)
	        {
                chars.GetDefenceTypeChars(define.defenceType).Add(characteristic);
	        }
            else if (define.target == VSTechFuncTarget.Name)
            {
                for (int i = 0; i < define.name.Length; i++)
                {
                    chars.GetOrCreateUnitNameChars(define.name[i]).Add(characteristic);
                }
            }
            // Only the first two entries of chars are used, and the second takes value2 instead of
            // value.
            if (define.chars.Length > 1)
            {
                float value2 = tech.value2 * ((float)techLevel);
                Characteristic characteristic2 = new Characteristic(TechCharProvider.inst, define.chars[1], value2, CharScope.Global, TechCharProvider.Remark(), null, null);
                if (define.target == VSTechFuncTarget.DefenceType)
                {
                    chars.GetDefenceTypeChars(define.defenceType).Add(characteristic2);
                }
                else if (define.target == VSTechFuncTarget.Name)
                {
                    for (int i = 0; i < define.name.Length; i++)
                    {
                        chars.GetOrCreateUnitNameChars(define.name[i]).Add(characteristic2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each entry fixes one tech type's effect. MiddleCrit, HeavyShield and CommonBasePowerUp grant
    /// two characteristic types each.
    /// </summary>
    public static void Init()
    {
        func.Add(VSTechType.LightAttackAdd, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.DefenceType,
            defenceType = DefenceType.Light,
            chars = new CharType[] { CharType.WeaponAttackAddPerent }
        });
        func.Add(VSTechType.LightDefenceAdd, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.DefenceType,
            defenceType = DefenceType.Light,
            chars = new CharType[] { CharType.DefenceAddPercent }
        });
        func.Add(VSTechType.LightDodge, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.DefenceType,
            defenceType = DefenceType.Light,
            chars = new CharType[] { CharType.Dodge }
        });
        func.Add(VSTechType.LightSpeedUp, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.DefenceType,
            defenceType = DefenceType.Light,
            chars = new CharType[] { CharType.MoveSpeedAdd }
        });
        func.Add(VSTechType.MiddleAttackAdd, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.DefenceType,
            defenceType = DefenceType.Middle,
            chars = new CharType[] { CharType.WeaponAttackAddPerent }
        });
        func.Add(VSTechType.MiddleDefenceAdd, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.DefenceType,
            defenceType = DefenceType.Middle,
            chars = new CharType[] { CharType.DefenceAddPercent }
        });
        func.Add(VSTechType.MiddleDefencePenetrate, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.DefenceType,
            defenceType = DefenceType.Middle,
            chars = new CharType[] { CharType.WeaponDefencePenetrate }
        });
        func.Add(VSTechType.MiddleCrit, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.DefenceType,
            defenceType = DefenceType.Middle,
            chars = new CharType[] { CharType.WeaponCritProbAdd, CharType.WeaponCritAttackAddPercent }
        });
        func.Add(VSTechType.HeavyAttackAdd, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.DefenceType,
            defenceType = DefenceType.Heavy,
            chars = new CharType[] { CharType.WeaponAttackAddPerent }
        });
        func.Add(VSTechType.HeavyDefenceAdd, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.DefenceType,
            defenceType = DefenceType.Heavy,
            chars = new CharType[] { CharType.DefenceAddPercent }
        });
        func.Add(VSTechType.HeavyHP, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.DefenceType,
            defenceType = DefenceType.Heavy,
            chars = new CharType[] { CharType.HpAddPercent }
        });
        func.Add(VSTechType.HeavyShield, new VSTechFuncDefine()
        {
            defenceType = DefenceType.Heavy,
            chars = new CharType[] { CharType.ShieldHpAdd, CharType.ShieldDefenceAddPercent }
        });
        func.Add(VSTechType.CommonBasePowerUp, new VSTechFuncDefine()
        {
            target = VSTechFuncTarget.Name,
            name = new string[] { "Base", "Turret" },
            chars = new CharType[] { CharType.HpAddPercent, CharType.WeaponAttackAddPerent }
        });
    }
}
