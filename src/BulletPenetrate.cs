/*
 * Collisions apply the attack but never set m_DestroySelf, so the bullet passes through and
 * expires only by range.
 */
using UnityEngine;

public class BulletPenetrate:Bullet
{
    protected override void OnCollisionEnter2D(Collision2D coll)
    {
        if (m_DestroySelf)
            return;

        var pick = TargetPick.From(coll);

        m_AttackInfo.AttackOn(pick, transform.position, m_myUnit, hitEffect, m_Faction);
    }
}
