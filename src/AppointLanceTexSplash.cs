/*
 * A main beam that, on each damage-phase frame where its hit is not a shield, sends sub-beams from
 * the hit point to enemies within aoeRadius. The sub-beams are AppointLanceTex bullets created
 * through BulletManager on the first Init and reused on later Inits. The main beam ends them when
 * it ends or when its hit is a shield. Each idle sub-beam is sent to one unit that passes
 * m_Filter, using an attack info built from the first Attack with fireDistance set to aoeRadius.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppointLanceTexSplash : AppointLanceTex
{
    /// <summary>
    /// New replaces this with the bullet config value, which defaults to 0 and so gives no
    /// sub-beams.
    /// </summary>
    private int subCount = 6;
    public GameObject subType;
    List<AppointLanceTex> subLance = new List<AppointLanceTex>();
    AttackInfo subAttackInfo;

    /// <summary>
    /// Decides which units may receive a sub-beam; null entries are pruned on each splash, and
    /// EndAttack clears it.
    /// </summary>
    AttackUtils.AttackRangeFilter m_Filter = new AttackUtils.AttackRangeFilter();

    private RaycastHit2D[] _hits = new RaycastHit2D[64];

    private string subTypeName;

    public override void New(Model mode, InfoBullet infoBullet, int faction)
    {
        base.New(mode, infoBullet, faction);
        subTypeName = infoBullet.param.GetStr("subType", string.Empty);
        subCount = infoBullet.param.GetInt("subCount", 0);
    }

    public override void Init(Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo attackInfo)
    {
        base.Init(p, dir, fromUnit, playerId, attackInfo);

        // Sub-beams already in the list are reused; missing ones are created and appended.
        for (int i = 0; i < subCount; i++)
        {
            AppointLanceTex lance;
            if (i < subLance.Count)
                lance = subLance[i];
            else
            {
                var go = BulletManager.CreateUnmanaged(subTypeName, fromUnit);
                lance = go.GetComponent<AppointLanceTex>();
                subLance.Add(lance);
            }

            // Sub-beams are placed under the main beam's parent rather than under the beam itself,
            // with zero local position and rotation.
            lance.transform.SetParent(transform.parent);
            lance.transform.localPosition = new Vector3(0, 0, 0);
            lance.transform.localEulerAngles = Vector3.zero;

            lance.Init(p, dir, fromUnit, playerId, attackInfo);
        }
    }

    public override void EndAttack()
    {
        // Sub-beams are ended before the main beam resets its own state.
        foreach (var lance in subLance)
            lance.EndAttack();

        base.EndAttack();
        m_Filter.Clear();
    }

    public override bool Attack(Unit t, AttackInfo info)
    {
        m_Info = info;
        // Built only on the first Attack; later attacks reuse it even if their info differs.
        if (subAttackInfo == null)
        {
            subAttackInfo = info.Copy();
            subAttackInfo.fireDistance = info.aoeRadius;
        }

        return base.Attack(t, info);
    }

    /// <summary>
    /// First moves every sub-beam to fromPos and re-aims the active ones at their targets. A circle
    /// cast with zero direction then finds every unit within aoeRadius of fromPos.
    /// </summary>
    private void _SubAttack(Vector3 fromPos)
    {
        foreach (var p in subLance)
        {
            p.transform.position = fromPos;
            if (p.inAttack)
            {
                p.transform.up = p.target.transform.position - fromPos;
            }
        }

        m_Filter.ClearNull();

        var dir = Vector2.zero;

        var hitCount = Physics2D.CircleCastNonAlloc(fromPos, m_Info.aoeRadius, dir, _hits, Mathf.Infinity, LayerManager.GetLayer(target).unitMask);


        TargetPick targetPick = TargetPick.none;
        for (int i = 0; i < hitCount; i++)
        {
            targetPick = TargetPick.From(ref _hits[i]);

            if (targetPick)
            {
                var unit = targetPick.GetOwnUnit();

                // Special units and units covered by another unit's shield get no sub-beam.
                if (unit.isSpecial)
                    continue;
                if (unit.IsProjectByOtherShield())
                    continue;

                targetPick.ToShield();

                if (m_Filter.Test(ref targetPick))
                {
                    // When no idle sub-beam is left, the scan stops, so at most subCount units are
                    // hit at once.
                    AppointLanceTex bullet = subLance.Find(l => l.inAttack == false);
                    if (bullet == null)
                        break;

                    // For base units the sub-beam keeps its current up direction.
                    if (!unit.isBase)
                        bullet.transform.up = (unit.transform.position - fromPos).Z0();

                    // If the sub-beam's own ray misses, Attack resets it and it stays idle for a
                    // later unit in this loop.
                    bullet.Attack(unit, subAttackInfo);
                }
            }
        }
    }

    protected override void _OnAttack(ref TargetPick targetPick)
    {
        base._OnAttack(ref targetPick);

        // A shield hit ends all sub-beams instead of splashing.
        if (targetPick.shield == null)
        {
            _SubAttack(targetPick.point);
        }
        else
        {
            subLance.ForEach(
                (s) =>
                {
                    s.EndAttack();
                });
        }
    }


}
