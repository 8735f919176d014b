/*
 * Active skill that sets up a defence-field unit in one channel and, while the field lasts, speeds
 * up the caster's units there. OnInit computes the stats and instantiates a particle effect under
 * the "Effects" object with its particles stopped. OnStartCast subscribes to the caster's
 * unit-created event, buffs units already in the channel, spawns the field unit, then places and
 * plays the effect and shows the channel indicator. OnUpdate cancels once the field unit is null
 * or dead. OnEndCast undoes the subscription, stops the particles and hides the indicator.
 */
using UnityEngine;
using System.Xml;

public class SkillBaseDefenceField : BaseSkill
{
    public int speed;
    public int defence;

    private float lifeTimeAfterArrive;

    private string defenceFieldUnitName = "Human_DefenceField";
    private Unit _unitDefenceField;
    private string effectName = "DefenceFieldSpeedUp";
    private GameObject _goEffect;
    
    private bool inCast = false;

    /// <summary>
    /// The event fires for spawns in any channel of that side; only those in the cast channel get
    /// the buff.
    /// </summary>
    private void OnUnitCreated(Unit unit, int channel)
    {
        if (channel == castChannel)
        {
            Buff.CreateAndAdd<BuffSpeedUp>(unit, this, string.Empty);
        }
    }

    private void SetUnitBuffOnStart(Unit unit)
    {
        Buff.CreateAndAdd<BuffSpeedUp>(unit, this, string.Empty);
    }

    protected override void OnEndCast()
    {
        if (Common.isInBattle && VS2BattleMain.instance != null)
        {
            if (isPlayer0)
            {
                // Removes the handler from the same event OnStartCast chose by isPlayer0;
                // otherwise new units would keep being buffed after the cast.
                VS2BattleMain.instance.onUnitCreatedPlayer0 -= OnUnitCreated;
            }
            else
            {
                VS2BattleMain.instance.onUnitCreatedEnemy1 -= OnUnitCreated;
            }

            // GetComponent's result is used directly, so every child of the effect must carry a
            // ParticleSystem.
            for (int i = 0; i < _goEffect.transform.childCount; ++i)
            {
                _goEffect.transform.GetChild(i).GetComponent<ParticleSystem>().Stop(); 
            }
            // Clearing inCast stops OnUpdate from calling Cancel again.
            inCast = false;
            VS2BattleMain.instance.channelIndictor[castChannel].Hide();
        }
    }

    protected override void OnStartCast()
    {
        if (Common.isInBattle && VS2BattleMain.instance != null)
        {
            if (isPlayer0)
            {
                VS2BattleMain.instance.onUnitCreatedPlayer0 += OnUnitCreated;

                // chlUnits is indexed [player][channel]; this buffs the units that existed before
                // the cast, and the event handler covers later ones.
                CibaLinkedList<VSUnitAI> channelUnits = VS2BattleMain.instance.chlUnits[0][castChannel]; channelUnits.ForEach(u => 
                {
                    SetUnitBuffOnStart(u.unit);
                });
            }
            else
            {
                VS2BattleMain.instance.onUnitCreatedEnemy1 += OnUnitCreated;

                CibaLinkedList<VSUnitAI> channelUnits = VS2BattleMain.instance.chlUnits[1][castChannel]; channelUnits.ForEach(u =>
                {
                    SetUnitBuffOnStart(u.unit);
                });
            }

            // The field unit is spawned before the effect is placed and shown.
            _CreateUnit();
            float posx = VSConst.battleVSmoveChannelPosX[castChannel];
            if (isPlayer0)
            {
                // The effect sits 400 past the start line at z 10, its up set to the caster's
                // forward direction.
                _goEffect.transform.position = new Vector3(posx, -VSConst.battleVSStartPosY - 400, 10);
                _goEffect.transform.up = Vector3.up;
            }
            else
            {
                _goEffect.transform.position = new Vector3(posx, VSConst.battleVSStartPosY + 400, 10);
                _goEffect.transform.up = Vector3.down;
            }

            for (int i = 0; i < _goEffect.transform.childCount; ++i)
            {
                _goEffect.transform.GetChild(i).GetComponent<ParticleSystem>().Play();
            }
            // Shown with isPlayer0 and hidden again in OnEndCast for the same castChannel.
            VS2BattleMain.instance.channelIndictor[castChannel].Show(isPlayer0);

            inCast = true;
        }

    }

    public override void OnUpdate()
    {
        if (inCast)
        {
            if (_unitDefenceField == null || !_unitDefenceField.isAlive)
            {
                Cancel();
            }
        }
        base.OnUpdate();
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        mode = SkillMode.Active;        
        castType = VSUtils.ReadAttrEnum<CastType>(skillNode, "castType", CastType.Channel);

        skillPoint = VSUtils.ReadAttrInt(skillBaseAttrNode, "skillPoint", 0);

        // Each stat is base + per-level add × (level − 1) + per-star add × star, truncated to int.
        // For example, base 10, level add 2 and star add 5 at level 3, star 1 gives 10 + 4 + 5 =
        // 19.
        defence      = (int)(VSUtils.ReadAttrFloat(skillBaseAttrNode, "defence", 0) + VSUtils.ReadAttrFloat(skillLevelUpAddNode, "defence", 0) * (level - 1) + VSUtils.ReadAttrFloat(skillStarUpAddNode, "defence", 0) * star);
        speed        = (int)(VSUtils.ReadAttrFloat(skillBaseAttrNode, "speed", 0) + VSUtils.ReadAttrFloat(skillLevelUpAddNode, "speed", 0) * (level - 1) + VSUtils.ReadAttrFloat(skillStarUpAddNode, "speed", 0) * star);
        // Defaults to 5 when the attribute is absent and is passed to the field unit's AI in
        // _CreateUnit.
        lifeTimeAfterArrive = VSUtils.ReadAttrFloat(skillBaseAttrNode, "lifeTimeAfterArrive", 5);

        // The effect is instantiated once per skill instance and is then only moved, played and
        // stopped on each cast.
        GameObject effect = Resources.Load<GameObject>("Effect/" + effectName);
        _goEffect = GameObject.Instantiate<GameObject>(effect);
        // GameObject.Find requires an active object named "Effects" in the scene at init time.
        _goEffect.transform.SetParent(GameObject.Find("Effects").transform);

        for (int i = 0; i < _goEffect.transform.childCount; ++i)
        {
            _goEffect.transform.GetChild(i).GetComponent<ParticleSystem>().Stop(); 
        }
    }

    protected void _CreateUnit()
    {
        VS2BattleMain m = VS2BattleMain.instance;
        // Uses this skill's level and star and passes -400 and true to CreateUnit; the created
        // unit is kept so OnUpdate can watch it.
        Unit u = m.CreateUnit(unit.playerId, new VSPlayerUnitInfo(defenceFieldUnitName, level, star), castChannel, -400, true);
        _unitDefenceField = u;
        // The spawned unit must carry a VSUnitAI_DefenceField component.
        u.GetComponent<VSUnitAI_DefenceField>().InitDefenceField(lifeTimeAfterArrive);
    }
}
