/*
 * Carrier AI that manages up to 5 craft, counting both those waiting aboard (craftLeftCount) and
 * those launched and alive (crafts). Each update drops dead craft and rebuilds one per second
 * while the total is below 5. When a unit, base or turret is found, the carrier halts and launches
 * one craft every half second from its CraftSend points in turn, each driven by a
 * VSUnitAI_CraftOld aimed at the enemy base. CraftReturn takes a craft back aboard and frees it,
 * and OnDisable zeroes the health of every launched craft.
 */
using System.Collections.Generic;
using UnityEngine;

public class VSUnitAI_CarrierOld : VSUnitAI
{
    private int craftLeftCount;
    private const float craftBuildDuration = 1f;
    private float craftBuildTimer = craftBuildDuration;
    private const int maxCraftCount = 5;
    private int curSendPoint;
    private const float craftSendDuation = 0.5f;
    private float craftSendTimer;
    /// <summary>
    /// Launch points, filled in Init from children whose names start with CraftSend, or with the
    /// carrier's own transform if there are none; Reinit keeps the list.
    /// </summary>
    private List<Transform> sendPoint = new List<Transform>();
    private LinkedList<Unit> crafts = new LinkedList<Unit>();

    public void CraftReturn(Unit craft)
    {
        ++craftLeftCount;
        
        // Next is saved before Remove because a removed node no longer links onward; every node
        // holding this craft is removed.
        var node = crafts.First;
        while (node != null)
        {
            var next = node.Next;
            if (node.Value == craft)
            {
                crafts.Remove(node);
            }
            node = next;
        }

        craft.Free();
    }

    public override void Init(SimpleUnitBase enemyBase, int player, int chl)
    {
        craftLeftCount = 5;
        curSendPoint = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.StartsWith("CraftSend"))
            {
                this.sendPoint.Add(transform.GetChild(i));
            }
        }
        if (sendPoint.Count == 0)
        {
            this.sendPoint.Add(transform);
        }

        base.Init(enemyBase, player, chl);
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl)
    {
        curSendPoint = 0;
        craftLeftCount = 5;

        base.Reinit(enemyBase, player, chl);
    }

    private void OnDisable()
    {
        foreach (var craft in crafts)
        {
            craft.curHp = 0;
        }
        crafts.Clear();
        craftLeftCount = 0;
    }

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        // Dead or missing craft are dropped first so the count used for rebuilding is accurate.
        var node = crafts.First;
        while (node != null)
        {
            var next = node.Next;
            if (node.Value == null || node.Value.isValid == false)
            {
                crafts.Remove(node);
            }
            node = next;
        }

        // With 3 launched and 1 aboard the total is 4, so after 1 second craftLeftCount becomes 2
        // and rebuilding pauses at a total of 5.
        if (crafts.Count + craftLeftCount < maxCraftCount)
        {
            craftBuildTimer -= Time.deltaTime;
            if (craftBuildTimer < 0f)
            {
                craftBuildTimer += craftBuildDuration;
                ++craftLeftCount;
            }
        }

        m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
        if (m_AttackTargetUnit != null)
        {
            _SendCraft();
            unit.MoveTo(Vector3.zero);
            return true;
        }

        m_AttackTargetUnit = _CanAttckEnemyBase();
        if (m_AttackTargetUnit != null)
        {
            _SendCraft();
            unit.MoveTo(Vector3.zero);
            return true;
        }

        m_AttackTargetUnit = _CanAttckEnemyTurret();
        if (m_AttackTargetUnit != null)
        {
            _SendCraft();
            unit.MoveTo(Vector3.zero);
            return true;
        }

        if (moveEndPosY > 0)
        {
            unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));
        }
        else
        {
            unit.MoveTo(new Vector3(unit.transform.position.x, moveEndPosY, 1f));
        }

        return true;
    }

    private void _SendCraft()
    {
        if (craftLeftCount > 0)
        {
            // craftSendTimer starts at 0, so the first call with a craft aboard launches it at
            // once; after that, one craft launches per 0.5 seconds.
            craftSendTimer -= Time.deltaTime;
            if (craftSendTimer < 0f)
            {
                craftSendTimer += craftSendDuation;

                --craftLeftCount;
                // The craft unit name is the carrier's name up to the first '_' plus _Craft, so
                // Alpha_2 gives Alpha_Craft.
                string SName = unit.unitName.Split('_')[0];
                var unitCraftName = SName + "_Craft";
                var craftUnit = UnitManager.CreateSimpleUnit(unit.playerId, unitCraftName, unit.level, unit.GetComponent<Part>().star, unit.faction);
                craftUnit.ResetPosition(sendPoint[curSendPoint].position.Z(-0.8f), moveEndPosY > 0 ? Vector3.up : Vector3.down);

                var cu = craftUnit.gameObject.GetComponent<VSUnitAI_CraftOld>();
                if (cu == null)
                {
                    cu = craftUnit.gameObject.AddComponent<VSUnitAI_CraftOld>();
                    // 1 - playerId picks the opposing player's base hull, so playerId must be 0 or
                    // 1.
                    cu.Init(VS2BattleMain.instance.baseHulls[1 - unit.playerId].unitBase[1], player, channel, this);
                }
                else
                {
                    cu.Reinit(VS2BattleMain.instance.baseHulls[1 - unit.playerId].unitBase[1], player, channel, this);
                }

                var targetPos = Vector3.zero;
                // Odd send-point indexes give z -1 and even ones give +1; with 3 points, the order
                // 0, 1, 2, 0 gives +1, -1, +1, +1.
                targetPos.z = curSendPoint % 2 == 1 ? -1 : 1;
                cu.PushCmd(101, targetPos, 0);
                cu.PushCmd(102, 0);

                VS2BattleMain.instance.chlUnits[unit.playerId][channel].AddLast(cu);
                crafts.AddLast(craftUnit);

                // Cycles through the launch points round-robin.
                curSendPoint = (curSendPoint + 1) % sendPoint.Count;
            }
        }
    }
}
