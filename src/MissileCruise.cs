/*
 * MissileCruise flies in two phases. It first zigzags between random waypoints, each 300 to 400
 * units ahead and turned 20 to 40 degrees to alternating sides of the target direction. After a
 * 1.5-second delay, once the target is within 500 units, it switches to an attack dive at three
 * times speed and four times turn rate. The Drone2Effect pace goes from slow to fast at that
 * switch.
 */
using UnityEngine;

public class MissileCruise : MissileAOE
{
    /// <summary>
    /// Current wander waypoint in world space, with z = 0.
    /// </summary>
    Vector3 randomTarget;
    bool attackState = false;
    float delay = 1.5f;
    float delayTimer = 1.5f;
    /// <summary>
    /// Side sign, -1 or 1, for the next waypoint's turn; it flips after every waypoint.
    /// </summary>
    int random = 1;

    Drone2Effect effect;


    public override void Init (Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info)
    {
        missileType = MissileType.GuideAuto;
        base.Init (p, dir, fromUnit, playerId, info);
        delayTimer = delay; 
        random = Random.Range (0, 2) == 0 ? -1 : 1;
        _SetNewRandomTarget ();
        attackState = false;
        // The slow pace marks the wander phase; Update switches to the fast pace when attackState
        // is set.
        effect.SetDurationSlow ();


    }

    public override void New (Model model, InfoBullet infoBullet, int faction)
    {
        base.New (model, infoBullet, faction);
        effect = GetComponentInChildren<Drone2Effect> ();
        if (effect != null) {
            effect.SetColorFast (Common.factions [faction].focusColor);
        }
    }

    /// <summary>
    /// The base direction points toward the target, or along the current facing when there is none.
    /// It is rotated about Vector3.back by the signed random angle and scaled to a 300 to 400 unit
    /// reach.
    /// </summary>
    void _SetNewRandomTarget ()
    {
        Vector3 dir;
        if (m_Dest == null) {
            dir = transform.up;
        } else {
            dir = (m_Dest.position - transform.position);
            dir.z = 0;
            dir.Normalize ();
        }
        Quaternion q = Quaternion.AngleAxis (random * Random.Range (20f, 40f), Vector3.back);
        dir = q * dir;
        randomTarget = transform.position + dir * Random.Range (300f, 400f);
        randomTarget.z = 0;
        random = -random;
    }

    protected override void Update ()
    {
        // Whenever the target is lost, a new one is searched and the waypoint is replanned around
        // it.
        if (m_Dest == null || !m_Dest.isValid) {
            _FindDest ();
            _SetNewRandomTarget ();
        }

        if (!attackState) {
            if (delayTimer > 0) {
                delayTimer -= Time.deltaTime;
            } else if (m_Dest != null && m_Dest.isValid) {
                // Once set, attackState stays true until the next Init.
                if (CibaDir2D.DistanceLessThan (m_Dest.position, transform.position, 500)) {
                    attackState = true;
                    effect.SetDurationFast ();
                }
            }
        }
        if (!attackState) { // random
            Vector3 randomDir = randomTarget - transform.position;
            randomDir.z = 0;
            float dis = Time.deltaTime * speed;
            // A new waypoint is chosen when the current one is behind the facing or within 5 units
            // (sqrMagnitude below 25).
            if (Vector3.Dot (transform.up, randomDir) <= 0 || randomDir.sqrMagnitude < 25) { // too close
                _SetNewRandomTarget ();
            }
            VSUtils.RotateToDir (randomDir, transform, rotateSpeed);
            m_Direction = transform.up;
            m_Direction.z = 0;
            transform.position = transform.position + m_Direction * dis;
            m_LeftDistance -= dis;
        } else { // guide
            // The dive uses three times speed and four times turn rate. Without a valid target it
            // holds its heading, because destDir is then its own up vector.
            float dis = Time.deltaTime * speed * 3;
            Vector3 destDir;
            if (m_Dest != null && m_Dest.isValid) {
                destDir = (m_Dest.position + m_LargeDestOffset) - transform.position;
            } else {
                destDir = transform.up;
            }
            destDir.z = 0;
            VSUtils.RotateToDir (destDir, transform, rotateSpeed * 4);
            m_Direction = transform.up;
            m_Direction.z = 0;
            transform.position = transform.position + m_Direction * dis;
            m_LeftDistance -= dis;
        }
        if (m_LeftDistance < 0 || m_DestroySelf) {
            _SelfDestory ();
        }
    }
}
