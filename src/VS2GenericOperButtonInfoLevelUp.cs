/*
 * Gives each info-panel button a price label, an enabled state and a click action for levelling up
 * its source. The button asks GetText and IsEnable for its label and state and passes clicks to
 * OnClick. A click re-checks IsEnable, charges the price from _GetCost, raises the stored level of
 * the matching fleet entry, saves, redraws the button and then runs the callback.
 */
using System;

/// <summary>
/// Level up of the source for money, up to VSConst.MAX_LEVEL. A base level also gives a tech point
/// and levels the preview base and turrets. After a level-up the fleet is saved and onPost runs
/// (the caller refreshes its slot).
/// </summary>
public class VS2GenericOperButtonInfoLevelUp : VS2GenericOperButtonInfo
{
    Action<VS2GenericOperButton> _onPost;

    public VS2GenericOperButtonInfoLevelUp(Action<VS2GenericOperButton> onPost)
    {
        _onPost = onPost;
    }

    /// <summary>
    /// Price of the next level, looked up from the level held now; a unit with no config define
    /// uses factor 1.
    /// </summary>
    int _GetCost(VS2GenericSource source)
    {
        int level = source.levelBase;
        switch (source.type)
        {
            case GenericType.Base:
                return VSConst.GetBaseLevelUpMoneyCost(level);
            case GenericType.BaseSkill:
                return VSConst.GetSkillLevelUpMoneyCost(level);
            case GenericType.Turret:
                return VSConst.GetTurretLevelUpMoneyCost(level);
            default:
                float factor = VSUnitConfigDefine.Has(source.genericName) ? VSUnitConfigDefine.Get(source.genericName).levelCostFactor : 1f;
                return VSConst.GetDefaultLevelUpMoneyCost(level, factor);
        }
    }

    public override string GetText(VS2GenericSource source)
    {
        // At the cap the label shows no price.
        if (source.levelBase >= VSConst.MAX_LEVEL)
        {
            return CibaLocalization.GetUI("MaxLevel");
        }
        return CibaLocalization.GetUI("LevelUp") + " " + _GetCost(source);
    }

    public override bool IsEnable(VS2GenericSource source)
    {
        // Empty slots and custom units are never levelled here, at any level.
        return !source.isEmpty && source.type != GenericType.CustomUnit && source.levelBase < VSConst.MAX_LEVEL;
    }

    public override void OnClick(VS2GenericOperButton button)
    {
        VS2GenericSource source = button.source;
        // A click that still arrives when the check fails only plays the error sound and shows the
        // limit message; nothing is charged.
        if (!IsEnable(source))
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("MaxLimit");
            return;
        }
        // CostMoney gates the change: when it fails, no level is raised and nothing is saved.
        if (!VSWorldData.info.CostMoney(_GetCost(source)))
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("NoEnoughMoney");
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UILevelUp);

        switch (source.type)
        {
            case GenericType.Base:
                ++VSWorldData.fleet.baseInfo.level;
                ++VSWorldData.tech.techPointLeft;
                // The preview base is levelled only while one exists.
                if (VSGenericPlayerFleet.unitBase != null)
                {
                    VSGenericPlayerFleet.BaseLevelUp();
                }
                break;
            case GenericType.BaseSkill:
                // Fleet entries are found by the loadout name, not by genericName.
                ++VSWorldData.fleet.GetSkillInfo(source.name).level;
                break;
            case GenericType.Turret:
                ++VSWorldData.fleet.GetTurretInfo(source.name).level;
                break;
            default:
                ++VSWorldData.fleet.GetUnitInfo(source.name).level;
                break;
        }
        VSWorldData.SaveAll();
        // The level is read live, so the label now shows the next level's price, or the max-level
        // text.
        button.Refresh();

        if (_onPost != null)
        {
            _onPost(button);
        }
    }
}
