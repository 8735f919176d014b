/*
 * Missile moves itself each frame by its MissileType. Normal flies straight, while Guide,
 * GuideAuto and Trace steer toward a destination unit picked in Init. That unit is the firer's
 * locked target, or, when nothing is locked and the firer has a channel, the unit that _FindDest
 * takes from the opposing player's channel list or that channel's base. Update moves the missile
 * by speed times frame time and takes the same amount off m_LeftDistance. It calls _SelfDestory
 * once that budget goes negative or m_DestroySelf is set. Subclasses override New, Init, Update or
 * _SelfDestory to add delays, wandering or area effects.
 */
using UnityEngine;

public class Missile : Bullet
{
    protected FlameCtrl m_Flame = new FlameCtrl ();
    protected Unit m_Dest;
    /// <summary>
    /// For a very large target this holds a random x/y point within its bound radius, added to the
    /// target's position so that missiles spread over its body; otherwise it is zero.
    /// </summary>
    protected Vector3 m_LargeDestOffset; // if dest is large
    /// <summary>
    /// Copied from the firer's VSUnitAI; a negative value makes _FindDest clear the destination
    /// instead of searching.
    /// </summary>
    protected int channel = -1; // -1 for no dest
    protected MissileType missileType = MissileType.Normal;
    
    public override void New (Model model, InfoBullet infoBullet, int faction)
    {
        base.New (model, infoBullet, faction);
        m_Flame.AddEffect (transform, faction);
        // Sends the configured speed to this object and all its children; DontRequireReceiver
        // keeps the call from reporting an error when no component handles MC_SetSpeed.
        gameObject.BroadcastMessage ("MC_SetSpeed", infoBullet.param.GetFloat ("speed"), SendMessageOptions.DontRequireReceiver);
    }
    
    public override void Init (Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info)
    {
        base.Init (p, dir, fromUnit, playerId, info);
        missileType = info.missileType;
        m_Flame.Start ();
        if (fromUnit.GetComponent<VSUnitAI> ()) {
            channel = fromUnit.GetComponent<VSUnitAI> ().channel;
        }
        if (missileType == MissileType.Guide ||
           missileType == MissileType.Trace ||
           missileType == MissileType.GuideAuto) {
            // A locked target wins; the channel search runs only when nothing is locked.
            m_Dest = fromUnit.targetLocked; // if lock no channel
            if (m_Dest == null && channel >= 0) { // target is auto find
                _FindDest ();
            } else if (m_Dest != null) {
                if (m_Dest.isVeryLarge) { // if dest is large, record offset
                    // insideUnitCircle gives a Vector2 with z = 0, so with boundRadius 50 the aim
                    // point lies up to 50 units from the target's centre in the plane.
                    m_LargeDestOffset = Random.insideUnitCircle * m_Dest.boundRadius;
                } else {
                    m_LargeDestOffset = Vector3.zero;
                }
            }
        }
    }
    
    /// <summary>
    /// Takes the first unit in the opposing player's list for this channel; if that list is empty
    /// it falls back to that channel's base turret, then to the base itself. It recomputes the
    /// large-target offset for whatever it picked.
    /// </summary>
    protected void _FindDest ()
    {
        if (channel >= 0) {
            // 1 - m_PlayerId maps player 0 to 1 and 1 to 0, so player ids are expected to be 0 or
            // 1.
            CibaLinkedList<VSUnitAI> chl = VS2BattleMain.instance.chlUnits [1 - m_PlayerId] [channel];
            if (chl.Count == 0) { // dest is base hull
                m_Dest = VS2BattleMain.instance.baseHulls [1 - m_PlayerId].unitBase [channel].turret;
                if (m_Dest == null) {
                    m_Dest = VS2BattleMain.instance.baseHulls [1 - m_PlayerId].unitBase [channel];
                }
            } else {
                m_Dest = chl.First.Value.unit;
            }
        } else {
            m_Dest = null;
        }
        if (m_Dest != null && m_Dest.isVeryLarge) { // if dest is large, record offset
            m_LargeDestOffset = Random.insideUnitCircle * m_Dest.boundRadius;
        } else {
            m_LargeDestOffset = Vector3.zero;
        }
    }
    
    protected override void Update ()
    {
        if (missileType == MissileType.Normal) { // normal
            float dis = Time.deltaTime * speed;
            transform.position = transform.position + m_Direction * dis;
            m_LeftDistance -= dis;
        } else if (missileType == MissileType.Guide) { // lock
            float dis = Time.deltaTime * speed;
            // Guide never searches again: once the target is lost or invalid, it keeps flying
            // straight.
            if (m_Dest == null || !m_Dest.isValid) {
                transform.position = transform.position + m_Direction * dis;
                m_LeftDistance -= dis;
            } else {
                Vector3 destDir = (m_Dest.position + m_LargeDestOffset) - transform.position;
                destDir.z = 0;
                // A dot product of zero or less means the target is beside or behind the current
                // heading, for example after a fly-by, so the missile does not turn back.
                if (Vector3.Dot (m_Direction, destDir) <= 0) { // too close
                    transform.position = transform.position + m_Direction * dis;
                    m_LeftDistance -= dis;
                } else {
                    // RotateToDir turns the transform toward destDir, limited by rotateSpeed. The
                    // heading is then read back from transform.up with z flattened, so motion
                    // stays in the 2D plane.
                    VSUtils.RotateToDir (destDir, transform, rotateSpeed);
                    m_Direction = transform.up;
                    m_Direction.z = 0;
                    transform.position = transform.position + m_Direction * dis;
                    m_LeftDistance -= dis;
                }
            }
        } else if (missileType == MissileType.GuideAuto) { // lock but auto find
            float dis = Time.deltaTime * speed;
            // GuideAuto searches again in every frame in which it has no valid target.
            if (m_Dest == null || !m_Dest.isValid) {
                _FindDest ();
            }
            if (m_Dest == null || !m_Dest.isValid) {
                transform.position = transform.position + m_Direction * dis;
                m_LeftDistance -= dis;
            } else {
                Vector3 destDir = (m_Dest.position + m_LargeDestOffset) - transform.position;
                destDir.z = 0;
                VSUtils.RotateToDir (destDir, transform, rotateSpeed);
                m_Direction = transform.up;
                m_Direction.z = 0;
                transform.position = transform.position + m_Direction * dis;
                m_LeftDistance -= dis;
            }
        } else if (missileType == MissileType.Trace) { // trace
            float dis = Time.deltaTime * speed;
            if (m_Dest == null || !m_Dest.isValid) {
                transform.position = transform.position + m_Direction * dis;
                m_LeftDistance -= dis;
            } else {
                // Trace aims at the target's transform position and has no behind check, so it can
                // turn fully around to chase.
                Vector3 destDir = (m_Dest.transform.position + m_LargeDestOffset) - transform.position;
                destDir.z = 0;
                VSUtils.RotateToDir (destDir, transform, rotateSpeed);
                m_Direction = transform.up;
                m_Direction.z = 0;
                transform.position = transform.position + m_Direction * dis;
                m_LeftDistance -= dis;
            }
        }
        
        // Checked after movement, so the frame that uses up the distance still moves the missile.
        if (m_LeftDistance < 0 || m_DestroySelf) {
            _SelfDestory ();
        }
    }
}
