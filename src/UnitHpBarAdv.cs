using UnityEngine;

/// <summary>
/// Hit point and shield bar of a huge unit (prefab "Misc/UnitHpBarAdv"), made by VSUnitAI.Init. It
/// follows the unit, is hidden while the unit is not valid (dead or pooled, so a reused unit shows
/// it again) and destroys itself with the unit. The fills are the children "Hp" and "Shield",
/// sprites one unit wide centred on the bar, scaled from the left.
/// </summary>
public class UnitHpBarAdv : MonoBehaviour
{
    protected Unit _unit;
    protected bool _inited;
    protected Transform _hpFill;
    protected Transform _shieldFill;
    protected SpriteRenderer[] _renderers;
    protected bool _shown = true;

    public virtual void Init(Unit unit)
    {
        _unit = unit;
        _inited = true;
        _hpFill = transform.Find("Hp");
        _shieldFill = transform.Find("Shield");
        _renderers = GetComponentsInChildren<SpriteRenderer>();
        // hpBarLen comes from the unit data; without it the bar spans the unit.
        float len = unit.hpBarLen > 0 ? unit.hpBarLen : unit.boundRadius * 2;
        transform.localScale = new Vector3(len, transform.localScale.y, 1);
        LateUpdate();
    }

    protected virtual bool IsShow()
    {
        return _unit.isValid;
    }

    protected virtual void LateUpdate()
    {
        if (!_inited)
            return;
        if (_unit == null)
        {
            Destroy(gameObject);
            return;
        }

        bool show = IsShow();
        if (show != _shown)
        {
            _shown = show;
            for (int i = 0; i < _renderers.Length; i++)
            {
                _renderers[i].enabled = show;
            }
        }
        if (!show)
            return;

        // hpBarPos is the bar's height above the unit centre; without it the bar sits above the
        // unit's bound.
        float y = _unit.hpBarPos != 0 ? _unit.hpBarPos : _unit.boundRadius * 1.2f;
        transform.position = _unit.transform.position + new Vector3(0, y, -1);
        transform.eulerAngles = Vector3.zero;

        UpdateFill();
    }

    protected virtual void UpdateFill()
    {
        SetFill(_hpFill, _unit.hp > 0 ? (float)_unit.curHp / _unit.hp : 0);
        Shield shield = _unit.shield;
        SetFill(_shieldFill, (shield != null && shield.hp > 0) ? (float)shield.curHp / shield.hp : 0);
    }

    /// <summary>
    /// A ratio of 0.25 scales the fill to a quarter and moves its centre 0.375 left, so its left
    /// edge stays at the bar's.
    /// </summary>
    protected static void SetFill(Transform fill, float ratio)
    {
        if (fill == null)
            return;
        ratio = Mathf.Clamp(ratio, 0f, 1f);
        fill.localScale = new Vector3(ratio, fill.localScale.y, fill.localScale.z);
        fill.localPosition = new Vector3((ratio - 1f) / 2f, fill.localPosition.y, fill.localPosition.z);
    }
}
