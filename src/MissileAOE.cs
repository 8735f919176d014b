/*
 * MissileAOE ends with an area effect instead of a plain hit. A collision only sets m_DestroySelf;
 * the inherited Update then calls _SelfDestory, which spawns the AOE named in AttackInfo and hands
 * the object back to BulletManager.
 */
using UnityEngine;

public class MissileAOE : Missile
{
    protected string aoeEffect;

    public override void New (Model model, InfoBullet infoBullet, int faction)
    {
        base.New (model, infoBullet, faction);
        // Adds a second flame effect on top of the one base.New attached.
        m_Flame.AddEffect (transform, faction);
    }

    public override void Init (Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info)
    {
        base.Init (p, dir, fromUnit, playerId, info);
        aoeEffect = info.aoeEffect;
    }

    protected override void _SelfDestory ()
    {
        BulletManager.CreateAOE (aoeEffect, transform.position, m_AttackInfo, m_myUnit, m_Faction, m_PlayerId);
        BulletManager.Free (gameObject);
    }

    protected override void OnCollisionEnter2D (Collision2D coll)
    {
        if (m_DestroySelf)
            return;
        m_DestroySelf = true;
    }
}
