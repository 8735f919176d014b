using UnityEngine;

/// <summary>
/// Maps a part's sub type to the fragment kind it is made from and drops as.
/// </summary>
public static class PartFragmentTypeHelper
{
    public static PartFragmentType SubToFragmentType(PartSub sub)
    {
        switch (sub)
        {
            case PartSub.MainFrame:
                return PartFragmentType._MainFrame;
            case PartSub.WeaponHeavy:
                return PartFragmentType.WeaponHeavy;
            case PartSub.WeaponLight:
                return PartFragmentType.WeaponLight;
            case PartSub.ModuleSkill:
                return PartFragmentType.ModuleSkill;
            case PartSub.ShieldGen:
                return PartFragmentType.ShieldGen;
            case PartSub.ArmorLeft:
            case PartSub.ArmorRight:
            case PartSub.ArmorBack:
                return PartFragmentType.Armor;
            case PartSub.ModuleNormal:
                return PartFragmentType.ModuleNormal;
            default:
                return PartFragmentType._Error;
        }
    }

    /// <summary>
    /// One of the real fragment kinds (below __Count), evenly.
    /// </summary>
    public static PartFragmentType Random()
    {
        return (PartFragmentType)UnityEngine.Random.Range(0, (int)PartFragmentType.__Count);
    }
}
