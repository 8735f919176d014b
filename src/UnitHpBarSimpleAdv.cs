using UnityEngine;

/// <summary>
/// Hit point bar of a unit smaller than huge (on prefab "Misc/UnitHpBarSimple"). It works as
/// UnitHpBarAdv without the shield fill, and shows only on a damaged unit unless the
/// battleShowHpBar option is on.
/// </summary>
public class UnitHpBarSimpleAdv : UnitHpBarAdv
{
    protected override void UpdateFill()
    {
        SetFill(_hpFill, _unit.hp > 0 ? (float)_unit.curHp / _unit.hp : 0);
    }

    protected override bool IsShow()
    {
        return _unit.isValid && (VSOption.battleShowHpBar || _unit.curHp < _unit.hp);
    }
}
