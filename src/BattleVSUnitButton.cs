/*
 * Unit-select button whose mask both tints and counts down. A 0–1 tween value blends the mask from
 * black to the HUD's activeColor at fixed alpha 0.8. Each frame the mask's fill follows the unit's
 * timer over its duration.
 */
using UnityEngine;
using UnityEngine.UI;

class BattleVSUnitButton : MonoBehaviour
{
    public Image imageMask;
    public Image imageIcon;

    int unitIdx;
    bool unitActive;
    float value;

    UnitCreateInfo unitInfo;

    const float maskAlpha = 0.8f;

    public void Init(int idx, UnitCreateInfo info)
    {
        unitIdx = idx;
        value = 0;
        unitActive = false;
        imageMask.color = VSUtils.Alpha(Color.black, maskAlpha);
        imageMask.fillAmount = 1;
        unitInfo = info;
    }

    public void SetUnitActive()
    {
        unitActive = true;
        BattleVSUI.instance.activeUnit = unitIdx;
        // The tween starts from the current value, so a click during a fade carries on from where
        // it was. iTween calls _OnUpdate by name with each step.
        iTween.ValueTo(gameObject, iTween.Hash("from", value, "to", 1f, "time", 0.15f, "onupdate", "_OnUpdate"));
    }

    public void SetUnitUnactive()
    {
        unitActive = false;
        iTween.ValueTo(gameObject, iTween.Hash("from", value, "to", 0f, "time", 0.15f, "onupdate", "_OnUpdate"));
    }

    void _OnUpdate(float v)
    {
        value = v;
        imageMask.color = VSUtils.Alpha(Color.Lerp(Color.black, BattleVSUI.instance.activeColor, value), maskAlpha);
    }

    /// <summary>
    /// The other buttons are cleared first, then this one activates and records its index as the
    /// active unit.
    /// </summary>
    public void OnClick()
    {
        BattleVSUI.instance.SetOtherUnitUnactive(unitIdx);
        SetUnitActive();
    }

    private void Update()
    {
        // For example, curTimer 1.5 of duration 6 fills the mask to 0.25.
        imageMask.fillAmount = unitInfo.curTimer / unitInfo.duration;
    }
}
