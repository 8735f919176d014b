/*
 * RangeFlamer is a flamethrower owned by a unit. Attack starts a burst lasting info.duration.
 * After a 0.05-second growth phase, Update calls _TakeAttack every frame. _TakeAttack scans every
 * 0.1 s: a circle cast of radius distance, keeping only hits inside attackArc around the facing.
 * Shields in the arc are hit on every scan, while unshielded units are hit only when the dsc
 * interval has passed. The burst ends when its duration runs out, when nothing has been in the arc
 * for more than 0.5 s, or when the component is disabled.
 */
using UnityEngine;

public class RangeFlamer : MonoBehaviour, IBullet
{
    AttackUtils.AttackRangeFilter m_Filter = new AttackUtils.AttackRangeFilter ();
    /// <summary>
    /// Fixed buffers of 512; CircleCastNonAlloc fills at most that many hits and drops the rest.
    /// </summary>
    private RaycastHit2D[] _hits = new RaycastHit2D[512];
    /// <summary>
    /// Parallel to _hits: entry i says whether hit i lies inside the arc.
    /// </summary>
    private bool[] _inArc = new bool[512];

    private AttackInfo m_Info;
    private Unit m_myUnit;
    private bool m_AttackInStarting;
    private float m_AttackTimer;
    private float m_GrowthTimer;
    private const float GROWTH_TIME = 0.05f;
    protected int m_Faction;

    private ParticleSystem m_PS;
    
    /// <summary>
    /// Countdown to the next unit damage tick, refilled by m_Info.dsc.
    /// </summary>
    float _dscTimer;
    /// <summary>
    /// Countdown to the next scan, refilled by 0.1 s.
    /// </summary>
    float _detectTimer;

    float distance;
    /// <summary>
    /// Seconds since a scan last found something in the arc; reset by Attack.
    /// </summary>
    float _attackBreakTimer = 0;

    /// <summary>
    /// Only the owner is recorded here; the attack data arrives later through Attack.
    /// </summary>
    public void Init (Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info)
    {
        m_myUnit = fromUnit;
    }

    public void New (Model model, InfoBullet infoBullet, int faction)
    {
        // Needs a child named FlamePS with a ParticleSystem.
        m_PS = transform.Find ("FlamePS").GetComponent<ParticleSystem> ();
        distance = infoBullet.param.GetFloat ("distance");

        m_Faction = faction;
        m_AttackTimer = 0;
        m_AttackInStarting = false;
        _dscTimer = 0;

        Color c = Common.factions [faction].mainColor;
        const float whiteLerpWhenUseFactionColor = 0.5f;
        ParticleSystem.MainModule main = m_PS.main;
        ParticleSystem.MinMaxGradient gradient = main.startColor;

        // Blends the faction colour halfway to white and keeps the existing alpha, so red (1,0,0)
        // becomes (1,0.5,0.5).
        gradient.color = VSUtils.Alpha (Color.Lerp (c, Color.white, whiteLerpWhenUseFactionColor), gradient.color.a);
        main.startColor = gradient;
    }

    public void Init (Unit unit)
    {
        Init (Vector3.zero, Vector3.zero, unit, -1, null);
    }

    public void SetColor (Color color)
    {
        ParticleSystem.MainModule main = m_PS.main;
        ParticleSystem.MinMaxGradient gradient = main.startColor;
        const float whiteLerpWhenUseFactionColor = 0.5f;
        gradient.color = VSUtils.Alpha (Color.Lerp (color, Color.white, whiteLerpWhenUseFactionColor), gradient.color.a);
        main.startColor = gradient;
    }

    void OnEnable ()
    {
        m_AttackTimer = 0;
    }

    void OnDisable ()
    {
        EndAttack ();
    }

    void Update ()
    {
        if (Common.pause)
            return;
        if (m_AttackTimer <= 0) {
            return;
        }
        // The break timer also runs during the growth phase.
        _attackBreakTimer += Time.deltaTime;
        if (m_AttackInStarting) {
            m_GrowthTimer -= Time.deltaTime;
            if (m_GrowthTimer <= 0) {
                m_GrowthTimer = 0;
                m_AttackInStarting = false;
            }
        } else {
            // A false result from _TakeAttack, meaning no owner or a long break, ends the burst
            // right away.
            if (m_AttackTimer > 0 && _TakeAttack ()) {
                m_AttackTimer -= Time.deltaTime;
                if (m_AttackTimer <= 0) {
                    EndAttack ();
                }
            } else {
                EndAttack ();
            }
        }
    }

    public void EndAttack ()
    {
        m_AttackTimer = 0;
        m_AttackInStarting = false;
        if (!m_PS.isStopped) {
            m_PS.Stop ();
        }
    }

    public bool IsAttacking ()
    {
        return m_AttackTimer > 0;
    }

    public void Attack (AttackInfo info)
    {
        // Ignored when the owner is invalid; otherwise it restarts the burst even if one is
        // already running.
        if (!m_myUnit.isValid)
            return;
        _attackBreakTimer = 0;
        m_Info = info;
        m_GrowthTimer = GROWTH_TIME;
        m_AttackTimer = m_Info.duration;
        m_AttackInStarting = true;
        m_PS.Play ();
        _dscTimer = 0;
        _detectTimer = 0;
    }

    private bool _TakeAttack ()
    {
        if (m_myUnit == null) {
            return false;
        }
        _detectTimer -= Time.deltaTime;
        _dscTimer -= Time.deltaTime;
        // Between scans it reports success without dealing damage, so the burst keeps going.
        if (_detectTimer > 0) {
            return true;
        } else {
            // Adding to the timer instead of setting it keeps an average 0.1 s cadence despite
            // frame overshoot.
            _detectTimer += 0.1f;
        }

        Vector3 dir = transform.up;
        m_Filter.Clear ();
        bool anyTarget = false;
        // 预筛选 step1
        int hits = Physics2D.CircleCastNonAlloc (transform.position, distance, Vector2.zero, _hits, Mathf.Infinity, LayerManager.GetLayer (m_myUnit).oppUnitMask);
        for (int i = 0; i < hits; i++) {
            Vector3 rt = VSUtils.V2toV3 (_hits [i].point) - transform.position;
            // With attackArc 60, a hit counts when its point lies under 30 degrees from the
            // facing.
            _inArc [i] = Mathf.Abs (Vector3.Angle (dir, rt)) < m_Info.attackArc / 2;
        }
        // 筛选 step2
        for (int i = 0; i < hits; i++) {
            if (!_inArc [i])
                continue;
            
            // Any hit in the arc counts as a target, even if it later does no damage.
            anyTarget = true;
            TargetPick targetPick = TargetPick.From (ref _hits [i]);
            targetPick.ToShield ();
            // This pass damages only picks that resolve to a shield, and does so on every scan
            // rather than on the dsc cadence.
            if (targetPick.shield != null && m_Filter.Test (ref targetPick)) {
                m_Info.AttackOn (targetPick, transform.position, m_myUnit, "NONE", m_Faction);
            }
        }
        // 检测断开时，自动退出
        if (!anyTarget) {
            // Ends the burst after more than 0.5 s without anything in the arc.
            if (_attackBreakTimer > 0.5f) {
                return false;
            }
        } else {
            _attackBreakTimer = 0;
        }
        // Unit damage is gated by dsc; with dsc 0.3 and 0.1 s scans, units take a hit about every
        // third scan.
        if (_dscTimer > 0) {
            return true;
        } else {
            _dscTimer += m_Info.dsc;
        }
        for (int i = 0; i < hits; i++) {
            if (!_inArc [i])
                continue;
            TargetPick targetPick = TargetPick.From (ref _hits [i]);
            targetPick.ToShield ();
            // Shield picks were handled in the first pass; units covered by another unit's shield
            // are skipped below.
            if (targetPick.shield != null) {
                continue;
            }
            if (targetPick) {
                Unit u = targetPick.GetOwnUnit ();
                if (u.IsProjectByOtherShield ())
                    continue;
                if (m_Filter.Test (ref targetPick)) {
                    m_Info.AttackOn (targetPick, transform.position, m_myUnit, "NONE", m_Faction);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Widens the flame to a 120-degree arc at 1000 particles per second, turns on red colour by
    /// speed, and sets the rotation by the owner's faction.
    /// </summary>
    public void ChangeFlame ()
    {
        ParticleSystem.ColorBySpeedModule cbs = m_PS.colorBySpeed;
        ParticleSystem.ShapeModule s = m_PS.shape;
        ParticleSystem.EmissionModule e = m_PS.emission;
        e.enabled = true;
        e.rateOverTime = 1000;
        s.enabled = true;
        s.arc = 120;
        cbs.enabled = true;
        cbs.color = Color.red;
        if (m_myUnit.faction == 1) {
            m_PS.transform.rotation = Quaternion.Euler (0, m_myUnit.transform.rotation.y, 33);
        } else {
            m_PS.transform.rotation = Quaternion.Euler (180, m_myUnit.transform.rotation.y, 33);
        }
    }

    /// <summary>
    /// Narrows the flame to a 60-degree arc at 300 particles per second, turns off colour by speed,
    /// and sets the rotation by faction.
    /// </summary>
    public void ReChangeFlame ()
    {
        ParticleSystem.ColorBySpeedModule cbs = m_PS.colorBySpeed;
        ParticleSystem.ShapeModule s = m_PS.shape;
        ParticleSystem.EmissionModule e = m_PS.emission;
        s.arc = 60;
        e.rateOverTime = 300;
        if (m_myUnit.faction == 1) {
            m_PS.transform.rotation = Quaternion.Euler (0, m_myUnit.transform.rotation.y, 60);
        } else {
            m_PS.transform.rotation = Quaternion.Euler (180, -m_myUnit.transform.rotation.y, 60);
        }
        cbs.enabled = false;
    }
}
