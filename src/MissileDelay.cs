/*
 * MissileDelay drifts straight at a fixed 150 units per second with its flame off for 2 seconds.
 * After that it runs the normal Missile update and restarts the flame every frame.
 */
using UnityEngine;

public class MissileDelay : Missile
{
    float delay = 2f;
    float delayTimer = 2f;

    public override void Init (Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info)
    {
        base.Init (p, dir, fromUnit, playerId, info);
        delayTimer = delay;  
        m_Flame.Stop ();
    }

    protected override void Update ()
    {
        delayTimer -= Time.deltaTime;
        if (delayTimer < 0) {
            delayTimer = 0;
            base.Update ();
            m_Flame.Start ();
        } else {
            // During the drift only the distance budget shrinks; m_DestroySelf and the budget are
            // checked in base.Update.
            float dis = Time.deltaTime * 150;
            transform.position = transform.position + m_Direction * dis;
            m_LeftDistance -= dis;
        }

    }
}
