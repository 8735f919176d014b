using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The player's battle HUD. A tap on a unit slot, the custom unit or the base skill selects it; a
/// tap on a lane then deploys the selected unit there (again on every tap, while the points last)
/// or casts the skill on that lane. The skill costs its skillPoint from the player's skill points
/// and is cast at once when it needs no lane. The slots are the children "Unit0".."Unit3" (an icon
/// Image and a cost Text "Cost"), the skill is the child "Skill" (Image, a cooldown mask Image
/// "CD" and a Text "Point") and the player's skill points show in the Text child "SkillPoint".
/// </summary>
internal class VS2BattlePlayUI : MonoBehaviour
{
    public Text textQuestInfo;
    public VS2BattleCustomUnitButton customUnitButton;
    public VS2ChannelArea[] channelAreas;

    private VS2PlayerBuilding _building;
    private BaseSkill _baseSkill;

    private Text[] _unitCostTexts;
    private Image _skillCDMask;
    private Text _textSkillPoint;

    // -1 when no unit slot is selected.
    private int _selectedUnit = -1;
    private bool _selectedCustomUnit;
    private bool _selectedSkill;

    internal void Init(VS2PlayerBuilding building, BaseSkill baseSkill, int faction)
    {
        _building = building;
        _baseSkill = baseSkill;

        customUnitButton.Init(building, faction);

        // Areas placed in the scene but not listed on the HUD are picked up here.
        if (channelAreas == null || channelAreas.Length == 0)
            channelAreas = FindObjectsOfType<VS2ChannelArea>();
        HideChannelAreas();

        _unitCostTexts = new Text[building.unitInfos.Count];
        for (int i = 0; i < building.unitInfos.Count; ++i)
        {
            Transform slot = transform.Find("Unit" + i);
            if (slot == null)
                continue;
            VSPlayerUnitInfo info = building.unitInfos[i];
            slot.gameObject.SetActive(info != null);
            if (info == null)
                continue;
            slot.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/UnitIcon/" + info.name);
            _unitCostTexts[i] = slot.Find("Cost").GetComponent<Text>();
            // Units paid in skill points show that cost, as VS2PlayerBuilding.CreateUnit charges it.
            _unitCostTexts[i].text = Mathf.Max(building.unitBuildPoint[i], building.unitBuildSkillPoint[i]).ToString();
        }

        Transform skill = transform.Find("Skill");
        if (skill != null)
        {
            skill.gameObject.SetActive(baseSkill != null);
            if (baseSkill != null)
            {
                skill.GetComponent<Image>().sprite = Resources.Load<Sprite>("GUI/SkillIcon/" + baseSkill.name);
                _skillCDMask = skill.Find("CD").GetComponent<Image>();
                skill.Find("Point").GetComponent<Text>().text = baseSkill.skillPoint.ToString();
            }
        }

        Transform sp = transform.Find("SkillPoint");
        if (sp != null)
            _textSkillPoint = sp.GetComponent<Text>();
    }

    void Update()
    {
        if (_building == null)
            return;

        if (_textSkillPoint != null)
            _textSkillPoint.text = _building.skillPoint.ToString();

        for (int i = 0; i < _unitCostTexts.Length; ++i)
        {
            if (_unitCostTexts[i] == null)
                continue;
            // Red when the slot cannot be deployed now, yellow when it is the selected one.
            Color c = Color.white;
            if (!_CanBuild(i))
                c = Color.red;
            else if (i == _selectedUnit)
                c = Color.yellow;
            _unitCostTexts[i].color = c;
        }

        if (_skillCDMask != null)
            _skillCDMask.fillAmount = _baseSkill.GetLeftRatio();
    }

    public void OnClickUnit(int idx)
    {
        if (idx < 0 || idx >= _building.unitInfos.Count || _building.unitInfos[idx] == null)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        // A second tap on the selected slot clears the selection.
        _selectedUnit = (_selectedUnit == idx) ? -1 : idx;
        _selectedCustomUnit = false;
        _selectedSkill = false;
    }

    public void OnClickCustomUnit()
    {
        if (_building.isNoneCustomUnit)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        _selectedCustomUnit = !_selectedCustomUnit;
        _selectedUnit = -1;
        _selectedSkill = false;
    }

    public void OnClickSkill()
    {
        if (_baseSkill == null || _baseSkill.GetSkillState() != SkillState.Ready || _building.skillPoint < _baseSkill.skillPoint)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        if (_baseSkill.castType == BaseSkill.CastType.Click)
        {
            _CastSkill();
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        _selectedSkill = !_selectedSkill;
        _selectedUnit = -1;
        _selectedCustomUnit = false;
    }

    /// <summary>
    /// A lane tap: casts the selected skill there, or deploys the selected custom unit or unit.
    /// Without points, on cooldown or at the slot's unit limit nothing is made.
    /// </summary>
    public void OnClickChannel(int channel)
    {
        VS2BattleMain battle = VS2BattleMain.instance;
        if (battle.isGameStop || channel < 0 || channel >= VS2BattleMain.chlCount)
            return;

        if (_selectedSkill)
        {
            if (_baseSkill.GetSkillState() != SkillState.Ready || _building.skillPoint < _baseSkill.skillPoint)
            {
                VSAudioPlayer.PlayOneShot(VSAudio.UIError);
                return;
            }
            _baseSkill.castChannel = channel;
            _baseSkill.castPosition = _FrontEnemyPosition(battle, channel);
            _CastSkill();
            return;
        }

        if (_selectedCustomUnit)
        {
            if (!_building.isCustomUnitReady || _building.isCustomUnitJoined || _building.isNoneCustomUnit)
            {
                VSAudioPlayer.PlayOneShot(VSAudio.UIError);
                return;
            }
            _building.CreateCustomUnit(channel);
            _selectedCustomUnit = false;
            VSAudioPlayer.PlayOneShot(VSAudio.UIUnitAdd);
            return;
        }

        if (_selectedUnit < 0)
            return;
        if (!_CanBuild(_selectedUnit) || _building.CreateUnit(_selectedUnit, channel) == 0)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIUnitAdd);
    }

    public void ShowChannelAreas()
    {
        for (int i = 0; i < channelAreas.Length; ++i)
        {
            channelAreas[i].gameObject.SetActive(true);
            channelAreas[i].Highlight(false);
        }
    }

    public void HideChannelAreas()
    {
        for (int i = 0; i < channelAreas.Length; ++i)
        {
            channelAreas[i].Highlight(false);
            channelAreas[i].gameObject.SetActive(false);
        }
    }

    void _CastSkill()
    {
        _selectedSkill = false;
        if (_baseSkill.Cast())
        {
            _building.skillPoint -= _baseSkill.skillPoint;
        }
        else
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
        }
    }

    /// <summary>
    /// Paid in the pool its cost is larger in (equal costs in skill points), as
    /// VS2PlayerBuilding.CreateUnit charges, and not at the slot's unit limit.
    /// </summary>
    bool _CanBuild(int idx)
    {
        if (_building.unitInfos[idx] == null || _building.IsLimit(idx))
            return false;
        if (_building.unitBuildPoint[idx] > _building.unitBuildSkillPoint[idx])
            return _building.point >= _building.unitBuildPoint[idx];
        return _building.skillPoint >= _building.unitBuildSkillPoint[idx];
    }

    /// <summary>
    /// The enemy unit furthest down the lane, nearest the player's base; the lane's centre when
    /// the lane is empty.
    /// </summary>
    static Vector3 _FrontEnemyPosition(VS2BattleMain battle, int channel)
    {
        Vector3 pos = new Vector3(VSConst.battleVSmoveChannelPosX[channel], 0, 0);
        float minY = float.MaxValue;
        foreach (VSUnitAI ai in battle.chlUnits[1][channel])
        {
            if (ai != null && ai.unit.isValid && ai.unit.position.y < minY)
            {
                minY = ai.unit.position.y;
                pos = ai.unit.position;
            }
        }
        return pos;
    }
}
