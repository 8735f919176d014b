/*
 * MissilePositionAOE flies to a fixed point, positionDest, instead of a unit. Its collider is
 * turned off, so it passes through units. It explodes with the AOE effect on arrival, when its
 * distance budget runs out, or when m_DestroySelf is set. It moves through its own Update rather
 * than the inherited steering.
 */
using UnityEngine;

public class MissilePositionAOE : Missile
{
    public override void New (Model model, InfoBullet infoBullet, int faction)
    {
        base.New (model, infoBullet, faction);
        if (GetComponent<Collider2D> () != null) {
            GetComponent<Collider2D> ().enabled = false;
        }
    }

    public override void Init (Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info)
    {
        base.Init (p, dir, fromUnit, playerId, info);
        // Jitters the range by ±0.5%, so distance 1000 gives a budget between 995 and 1005.
        m_LeftDistance = distance * Random.Range (0.995f, 1.005f);
    }

    protected override void _SelfDestory ()
    {
        BulletManager.CreateAOE (m_AttackInfo.aoeEffect, transform.position, m_AttackInfo, m_myUnit, m_Faction, m_PlayerId);
        BulletManager.Free (gameObject);
    }

    /// <summary>
    /// Hides the base handler with an empty one, so collisions never end this missile.
    /// </summary>
    protected new void OnCollisionEnter2D (Collision2D coll)
    {
    }

    void Update ()
    {
        if (Common.pause)
            return;
        if (m_DestroySelf || m_LeftDistance < 0) {
            _SelfDestory ();
            return;
        }
        Vector2 dir = m_AttackInfo.positionDest - (Vector2)transform.position;
        // Within 1 unit of the destination (sqrMagnitude below 1), it explodes.
        if (dir.sqrMagnitude < 1) {
            _SelfDestory ();
            return;
        }
        float dis = speed * Time.deltaTime;
        m_LeftDistance -= dis;
        transform.up = m_Direction = dir;
        // MoveTowards stops at positionDest instead of overshooting it.
        transform.position = CibaMath.Z (Vector2.MoveTowards (transform.position, m_AttackInfo.positionDest, dis), transform.position.z);
    }
}
