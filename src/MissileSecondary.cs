/*
 * MissileSecondary, at its end, spawns its AOE and then splits into attackCount bullets of type
 * flyerTypeName. The bullets are spread evenly around the circle, each with speed2, attack scaled
 * by attack2scale, and a randomised range.
 */
using UnityEngine;

public class MissileSecondary : Missile
{
    [HideInInspector]
    public float speed2;
    [HideInInspector]
    public float attack2scale;
    [HideInInspector]
    public string flyerTypeName;
    [HideInInspector]
    public float attackDistance2;
    [HideInInspector]
    public int attackCount;

    protected override void _SelfDestory ()
    {
        BulletManager.CreateAOE (m_AttackInfo.aoeEffect, transform.position, m_AttackInfo, m_myUnit, m_Faction, m_PlayerId);
        // With attackCount 4 the step is 90 degrees, giving 0, 90, 180 and 270. With 0 the float
        // division gives infinity, but the loop then runs zero times.
        float moveAngle = 360f / attackCount;
        for (int i = 0; i < attackCount; i++) {
            AttackInfo info2 = m_AttackInfo.Copy ();
            info2.bulletSpeed = speed2;
            // The cast truncates, so attack 25 with scale 0.5 becomes 12.
            info2.attack = (int)(info2.attack * attack2scale);
            // Each shard's range is 0.8 to 1.2 times attackDistance2.
            info2.bulletDistance = attackDistance2 * Random.Range (0.8f, 1.2f);
            BulletManager.CreateBullet (flyerTypeName, VSUtils.AngleToDir (moveAngle * i), transform.position, m_myUnit, info2);
        }
        BulletManager.Free (gameObject);
    }

    protected override void OnCollisionEnter2D (Collision2D coll)
    {
        if (m_DestroySelf)
            return;
        m_DestroySelf = true;
    }
}
