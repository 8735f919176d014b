/*
 * MissileEngineTearer, on its first collision, plays the hit effect and puts a BuffEngineTearer
 * from skill on each opposing unit that passes the filter within aoeRadius of the missile. Ground
 * forts are skipped.
 */
using UnityEngine;

public class MissileEngineTearer : Missile
{
    [HideInInspector]
    public SkillEngineTearer skill;

    AttackUtils.AttackRangeFilter m_Filter = new AttackUtils.AttackRangeFilter ();

    protected override void OnCollisionEnter2D (Collision2D coll)
    {
        // Later collisions in the same flight are ignored once destruction is pending.
        if (m_DestroySelf)
            return;
        TargetPick obj = TargetPick.From (coll);
        m_DestroySelf = true;
        _MakeEffect (obj.point);
    }

    public void _MakeEffect (Vector3 pos)
    {
        EffectManager.CreateHitEffect (hitEffect, m_Faction, pos, null);
        m_Filter.Clear ();
        // A circle cast with a zero direction works as an overlap test at the current position,
        // limited to the opponent unit layers.
        RaycastHit2D[] raycastHit2Ds = Physics2D.CircleCastAll (transform.position, m_AttackInfo.aoeRadius, Vector2.zero, Mathf.Infinity, LayerManager.GetLayer (m_myUnit).oppUnitMask);
        TargetPick targetPick = TargetPick.none;
        for (int i = 0; i < raycastHit2Ds.Length; i++) {
            targetPick = TargetPick.From (ref raycastHit2Ds [i]);
            if (targetPick) {
                Unit u = targetPick.GetOwnUnit ();

                // Ground forts never receive the buff.
                if (u.IsTypeUnit (UnitType.GROUND_FORT)) {
                    continue;
                }

                if (m_Filter.Test (ref targetPick)) {
                    Buff.CreateAndAdd<BuffEngineTearer> (u, skill);
                }
            }
        }
    }
}
