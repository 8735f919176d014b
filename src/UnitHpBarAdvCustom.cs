using UnityEngine;

/// <summary>
/// Bar of a custom unit (prefab "Misc/UnitHpBarAdvCustom"): hit points and shield as on
/// UnitHpBarAdv, plus one fill per armour plate, the children "ArmorLeft", "ArmorRight" and
/// "ArmorBack".
/// </summary>
public class UnitHpBarAdvCustom : UnitHpBarAdv
{
    private Transform _armorLeftFill;
    private Transform _armorRightFill;
    private Transform _armorBackFill;

    public override void Init(Unit unit)
    {
        _armorLeftFill = transform.Find("ArmorLeft");
        _armorRightFill = transform.Find("ArmorRight");
        _armorBackFill = transform.Find("ArmorBack");
        base.Init(unit);
    }

    protected override void UpdateFill()
    {
        base.UpdateFill();
        AssembleUnit au = _unit as AssembleUnit;
        if (au == null)
            return;
        SetFill(_armorLeftFill, _ArmorRatio(au.armorLeft));
        SetFill(_armorRightFill, _ArmorRatio(au.armorRight));
        SetFill(_armorBackFill, _ArmorRatio(au.armorBack));
    }

    static float _ArmorRatio(Armor armor)
    {
        if (armor == null || armor.armorHp <= 0)
            return 0;
        return (float)armor.curArmorHp / armor.armorHp;
    }
}
