using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The enemy side's player. Every think interval it casts its base skill when the skill is ready
/// and paid for, and spends its points on units. It saves for a randomly chosen unit slot and
/// deploys it in the lane where the player has most units; with a rushLevel above 0 it does not
/// wait and deploys whatever it can pay for, and it thinks more often. Full points are always
/// spent. cheatLevel speeds up its skill point recovery by battleAICheatSkillPointSpeedAdd a level.
/// </summary>
internal class VS3PlayerAI
{
    private VS2PlayerBuilding _building;
    private BaseSkill _skill;
    private AIPreference _pref;

    private float _thinkTimer;
    // The slot being saved for; -1 when none is chosen.
    private int _targetSlot = -1;

    internal VS3PlayerAI(VS2PlayerBuilding building, BaseSkill skill, AIPreference pref)
    {
        _building = building;
        _skill = skill;
        _pref = pref != null ? pref : new AIPreference();

        // The enemy has no tech of its own, so the cheat goes into the tech recovery term.
        _building.techSkillRecoverSpeedAdd += _pref.cheatLevel * VSConst.battleAICheatSkillPointSpeedAdd;
    }

    public void Update()
    {
        VS2BattleMain battle = VS2BattleMain.instance;
        if (battle.isGameStop)
            return;

        _thinkTimer -= Time.deltaTime;
        if (_thinkTimer > 0)
            return;
        // 2 s at rush level 0, 1.5 s at 1, 1 s at 2, never below 0.5 s.
        _thinkTimer = Mathf.Max(0.5f, 2f - 0.5f * _pref.rushLevel);

        _CastSkill(battle);
        _Build(battle);
    }

    void _CastSkill(VS2BattleMain battle)
    {
        if (_skill == null || _skill.GetSkillState() != SkillState.Ready || _building.skillPoint < _skill.skillPoint)
            return;

        if (_skill.castType != BaseSkill.CastType.Click)
        {
            int channel = _BusiestPlayerChannel(battle);
            // Lane and position skills wait for a player unit to aim at.
            if (_CountValid(battle.chlUnits[0][channel]) == 0)
                return;
            _skill.castChannel = channel;
            _skill.castPosition = _FrontUnitPosition(battle.chlUnits[0][channel]);
        }

        if (_skill.Cast())
            _building.skillPoint -= _skill.skillPoint;
    }

    void _Build(VS2BattleMain battle)
    {
        int slotCount = _building.unitInfos.Count;
        if (_targetSlot < 0 || !_IsBuildable(_targetSlot))
        {
            List<int> slots = new List<int>();
            for (int i = 0; i < slotCount; ++i)
            {
                if (_IsBuildable(i))
                    slots.Add(i);
            }
            if (slots.Count == 0)
                return;
            _targetSlot = slots[Random.Range(0, slots.Count)];
        }

        int slot = -1;
        if (_CanPay(_targetSlot))
        {
            slot = _targetSlot;
            _targetSlot = -1;
        }
        else if (_pref.rushLevel > 0 || _building.point >= _building.maxPoint)
        {
            // The cheapest slot it can pay for now.
            int cost = int.MaxValue;
            for (int i = 0; i < slotCount; ++i)
            {
                if (_IsBuildable(i) && _CanPay(i) && _Cost(i) < cost)
                {
                    slot = i;
                    cost = _Cost(i);
                }
            }
        }
        if (slot < 0)
            return;

        // A rushing player picks a random lane, otherwise it answers the player's strongest lane.
        int channel = _pref.rushLevel > 0 ? Random.Range(0, VS2BattleMain.chlCount) : _BusiestPlayerChannel(battle);
        _building.CreateUnit(slot, channel);
    }

    bool _IsBuildable(int idx)
    {
        return _building.unitInfos[idx] != null && !_building.IsLimit(idx);
    }

    /// <summary>
    /// A slot is paid in the pool its cost is larger in, equal costs in skill points, as in
    /// VS2PlayerBuilding.CreateUnit.
    /// </summary>
    bool _CanPay(int idx)
    {
        if (_building.unitBuildPoint[idx] > _building.unitBuildSkillPoint[idx])
            return _building.point >= _building.unitBuildPoint[idx];
        return _building.skillPoint >= _building.unitBuildSkillPoint[idx];
    }

    int _Cost(int idx)
    {
        return Mathf.Max(_building.unitBuildPoint[idx], _building.unitBuildSkillPoint[idx]);
    }

    /// <summary>
    /// The lane with most living player units; on a tie a random one of them.
    /// </summary>
    static int _BusiestPlayerChannel(VS2BattleMain battle)
    {
        List<int> best = new List<int>();
        int max = -1;
        for (int i = 0; i < VS2BattleMain.chlCount; ++i)
        {
            int n = _CountValid(battle.chlUnits[0][i]);
            if (n > max)
            {
                max = n;
                best.Clear();
            }
            if (n == max)
                best.Add(i);
        }
        return best[Random.Range(0, best.Count)];
    }

    static int _CountValid(CibaLinkedList<VSUnitAI> units)
    {
        int n = 0;
        foreach (VSUnitAI ai in units)
        {
            if (ai != null && ai.unit.isValid)
                n++;
        }
        return n;
    }

    /// <summary>
    /// The player unit furthest up the lane, nearest the enemy base.
    /// </summary>
    static Vector3 _FrontUnitPosition(CibaLinkedList<VSUnitAI> units)
    {
        Vector3 pos = Vector3.zero;
        float maxY = float.MinValue;
        foreach (VSUnitAI ai in units)
        {
            if (ai != null && ai.unit.isValid && ai.unit.position.y > maxY)
            {
                maxY = ai.unit.position.y;
                pos = ai.unit.position;
            }
        }
        return pos;
    }
}
