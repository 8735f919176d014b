/*
 * Represents a player's base as three SimpleUnitBase units, one per move channel, with its own hp
 * copied from the first of them at Init. Update watches curHp. The first time it is zero or less,
 * the hull reports the loss to VS2BattleMain and starts five staggered explosions. SetDestroy
 * plays the same explosions without the report. _destroyed keeps either path from running twice
 * through Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseHull:MonoBehaviour
{
    [HideInInspector]
    public int hp;
    [HideInInspector]
    public int curHp;
    [HideInInspector]
    public int playerId;
    [HideInInspector]
    public int faction;

    private bool _destroyed;

    /// <summary>
    /// Fixed at three entries, which Init fills; LockTurretShield expects all three to exist.
    /// </summary>
    [HideInInspector]
    public SimpleUnitBase[] unitBase = new SimpleUnitBase[3];

    void Update()
    {
        if (!_destroyed &&curHp <= 0)
        {
            _destroyed = true;
            VS2BattleMain.instance.BaseDestroy(playerId);
            for (int i = 0; i < 5; ++i)
            {
                StartCoroutine( _ExplodeEffect(i, 5));
            }
        }
    }

    public void SetDestroy()
    {
        _destroyed = true;
        curHp = 0;
        for (int i = 0; i < 5; ++i)
        {
            StartCoroutine(_ExplodeEffect(i, 5));
        }
    }
    public void LockTurretShield(bool locked)
    {
        for (int i = 0; i < 3; ++i)
        {
            unitBase[i].LockTurretShield(locked);
        }
    }

    /// <summary>
    /// Splits the collider's width into count strips and places explosion i at a random height in
    /// strip i after a random delay of up to 0.5 seconds. For example, with min.x -10, extents.x 10
    /// and count 5, the strips are 4 wide and i = 2 lands between -2 and 2.
    /// </summary>
    IEnumerator _ExplodeEffect(int i, int count)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.5f));
        Vector3 pos = Vector2.zero;
        Bounds bound = GetComponent<Collider2D>().bounds;
        pos.x = UnityEngine.Random.Range(bound.min.x + i * 2 * bound.extents.x / count, bound.min.x + (i + 1) * 2 * bound.extents.x / count);
        pos.y = UnityEngine.Random.Range(bound.min.y, bound.max.y);
        pos.z = 0f;
        EffectManager.CreateEffect("Explode", "VeryLarge", Color.white, Common.factions[faction].style, pos, null);
    }

    public void Init(int playerId, int faction, string unitName, int level, int star, string turretName, int turretLevel, int turretStar)
    {
        // Player 0 sits below the centre facing up, and player 1 sits above it rotated 180
        // degrees; the hull uses channel index 1.
        transform.position = new Vector3(VSConst.battleVSmoveChannelPosX[1], playerId == 0 ? -VSConst.battleVSBasePosY : VSConst.battleVSBasePosY, 0);
        transform.eulerAngles = playerId == 0 ? new Vector3(0, 0, 0) : new Vector3(0, 0, 180);
        gameObject.layer = LayerManager.GetLayer(playerId).unitLayer;
        this.faction = faction;
        this.playerId = playerId;
        for (int i = 0; i < 3; ++i)
        {
            unitBase[i] = UnitManager.CreateSimpleUnitNoReg(playerId, unitName, level, star, faction) as SimpleUnitBase;
            unitBase[i].transform.position = new Vector3(VSConst.battleVSmoveChannelPosX[i], playerId == 0 ? -VSConst.battleVSBasePosY : VSConst.battleVSBasePosY, 0);
            unitBase[i].transform.eulerAngles = playerId == 0 ? new Vector3(0, 0, 0) : new Vector3(0, 0, 180);
            unitBase[i].Init(this, playerId, faction, turretName, turretLevel, turretStar, i);
        }
        // Every unit is created with the same name, level and star, so the first unit's hp stands
        // for the hull's.
        hp = unitBase[0].hp;
        curHp = hp;
    }
}
