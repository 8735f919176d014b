/*
 * A beam that stretches a quad from its own position along transform.up to the first valid hit of
 * a raycast against the target's unit layer. New builds the mesh and the hit effect once, and Init
 * sets the range and owner for each shot. Attack starts the beam and fails unless an initial test
 * ray already finds the target. Update first widens the beam over m_GrowthTime without dealing
 * damage, then holds it at full width and deals damage through _TakeAttack at intervals of dsc
 * until m_AttackTimer runs out or the ray loses a live target. EndAttack resets timers, target,
 * renderer and hit effect; subclasses hook into _OnUpdateMesh and _OnAttack.
 */
using UnityEngine;

public class AppointLance : MonoBehaviour, IBullet
{
    [HideInInspector]
    public Unit target;

    protected AttackInfo m_Info;
    protected Unit m_myUnit;
    /// <summary>
    /// Seconds left in the damage phase; it only counts down after m_GrowthTimer has reached zero.
    /// </summary>
    protected float m_AttackTimer;
    /// <summary>
    /// Counts down from m_GrowthTime; while it is above zero the beam only widens and deals no
    /// damage.
    /// </summary>
    protected float m_GrowthTimer;    

    protected Vector3[] m_Vertices;

    protected Vector2[] m_UV;
    /// <summary>
    /// Cooldown between damage hits; Attack resets it to 0 so the first damaging call hits at once.
    /// </summary>
    protected float _dscTimer;

    protected HitLance2Effect m_HitEffect;

    protected int m_Faction;

    protected Material material;

    protected MeshRenderer _renderer;
    protected MeshFilter _filter;

    protected Vector3 _orginScale;

    private TargetPick __tempPick;

    private float infoDistance;
    private string infoHitEffect;
    protected float distance;

    public float width = 32;
    /// <summary>
    /// Attack overwrites this with twice the attack's dsc.
    /// </summary>
    protected float m_GrowthTime = 0.25f;

    /// <summary>
    /// Reused buffer for RaycastNonAlloc, so hits beyond the 32 nearest are ignored.
    /// </summary>
    private RaycastHit2D[] __tempHits = new RaycastHit2D[32];

    /// <summary>
    /// AppointLanceTexSplash reads this to find idle sub-beams.
    /// </summary>
    public bool inAttack { get { return m_AttackTimer > 0 && target != null && target.isValid; } }

    public virtual void New(Model model, InfoBullet infoBullet, int faction)
    {
        m_Faction = faction;
        infoDistance = infoBullet.param.GetFloat("distance", 0);
        infoHitEffect = model.infoModel.param.GetStr("hitEffect", string.Empty);
        width = model.infoModel.param.GetFloat("width", 0);

        // The bullet's width replaces the model width only when it is positive; the default of -1
        // keeps the model value.
        float testWidth = infoBullet.param.GetFloat("width", -1);
        if (testWidth > 0)
            width = testWidth;

        _renderer = GetComponent<MeshRenderer>();
        _filter = GetComponent<MeshFilter>();
        var mesh = _filter.mesh;

        _renderer.sortingLayerName = "Flyer";
        _renderer.sortingOrder = -10;

        var mainColor = Common.factions[m_Faction].mainColor;
        // Created far away; Update moves it to the hit point every frame while the beam is active.
        m_HitEffect = EffectManager.CreateEffect<HitLance2Effect>("Hit", infoHitEffect, mainColor, Common.factions[m_Faction].style, Const.FAR_AWAY, null);
        m_HitEffect.SortOrder(gameObject, 1);

        //创建顶点
        int[] Triangles = new int[6];
        m_Vertices = new Vector3[4];
        Color[] colors = new Color[4];
        m_UV = new Vector2[4];

        //uv贴图的值0--1的百分比 
        m_UV[0] = new Vector2(0, 0);
        m_UV[1] = new Vector2(1, 0);
        m_UV[2] = new Vector2(0, 1);
        m_UV[3] = new Vector2(1, 1);

        colors[0] = mainColor;
        colors[1] = mainColor;
        colors[2] = mainColor;
        colors[3] = mainColor;

        // The quad is width wide, centred on x, and spans y from 0 to 1, so the beam starts at the
        // transform origin and its y scale equals its length.
        m_Vertices[0] = new Vector3(-width / 2, 0, 0);
        m_Vertices[1] = new Vector3(width / 2, 0, 0);
        m_Vertices[2] = new Vector3(-width / 2, 1, 0);
        m_Vertices[3] = new Vector3(width / 2, 1, 0);

        // Triangles (0,3,1) and (0,2,3) together cover the whole quad.
        Triangles[0] = 0;
        Triangles[1] = 3;
        Triangles[2] = 1;
        Triangles[3] = 0;
        Triangles[4] = 2;
        Triangles[5] = 3;

        mesh.vertices = m_Vertices;
        mesh.triangles = Triangles;
        mesh.uv = m_UV;
        mesh.colors = colors;

        // Stays hidden until Attack succeeds.
        _renderer.enabled = false;

        m_AttackTimer = 0;
        target = null;
    }

    public void Init(Unit fromUnit, AttackInfo attackInfo)
    {
        // Calls the full Init with zero vectors and playerId -1; the base Init does not read p,
        // dir or playerId.
        Init(Vector3.zero, Vector3.zero, fromUnit, -1, attackInfo);
    }

    public virtual void Init(Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo attackInfo)
    {
        // _OnUpdateMesh multiplies this scale, so it must be captured before the first Update
        // resizes the beam.
        _orginScale = transform.localScale;

        gameObject.layer = LayerManager.GetLayer(fromUnit).flyerLayer;
        // A negative bulletDistance on the attack falls back to the distance from the bullet
        // config.
        distance = attackInfo.bulletDistance >= 0 ? attackInfo.bulletDistance : infoDistance;
        m_myUnit = fromUnit;

        m_HitEffect.SetTime(attackInfo.dsc);
    }

    /// <summary>
    /// x scale is the growth fraction (0 to 1) of the width, and y scale is the length to the hit
    /// point.
    /// </summary>
    protected virtual void _OnUpdateMesh(float growth, float length)
    {
        transform.localScale = new Vector3(growth * _orginScale.x, length * _orginScale.y, 1);
    }

    /// <summary>
    /// Called on each damage-phase frame with the current hit; the base does nothing.
    /// </summary>
    protected virtual void _OnAttack(ref TargetPick targetPick)
    {
    }

    /// <summary>
    /// Calling EndAttack on enable and disable puts a reused instance in its idle state.
    /// </summary>
    void OnEnable()
    {
        EndAttack();
    }

    void OnDisable()
    {
        EndAttack();
    }

    public virtual void Update()
    {
        if (Common.pause) return;
        if (target == null || target.isValid == false)
        {
            if (m_AttackTimer > 0)
                EndAttack();
            return;
        }

        var mesh = _filter.mesh;

        if (m_GrowthTimer > 0)
        {
            // The test-only call neither deals damage nor ticks _dscTimer during growth.
            if (_TakeAttack(out __tempPick, true))
            {
                Vector3 dir = __tempPick.point - transform.position;
                dir.z = 0;
                float length = dir.magnitude;

                float deltaLength = Mathf.Lerp(0, length, (m_GrowthTime - m_GrowthTimer) / m_GrowthTime);

                // Worked example: m_GrowthTime 0.4 and m_GrowthTimer 0.3 give growth 0.25, so the
                // beam is a quarter wide but already reaches the hit point.
                float growth = (m_GrowthTime - m_GrowthTimer) / m_GrowthTime;

                _OnUpdateMesh(growth, length);

                m_HitEffect.transform.position = __tempPick.point;

                m_GrowthTimer -= Time.deltaTime;
                // Clamped to exactly 0 so the next frame takes the damage branch.
                if (m_GrowthTimer <= 0)
                    m_GrowthTimer = 0;
            }
            else
            {
                EndAttack();
            }
        }
        else
        {
            var renderer = gameObject.GetComponent<MeshRenderer>();

            if (m_AttackTimer > 0)
            {
                // The damaging call ticks the cooldown and applies the attack when it has elapsed.
                if (_TakeAttack(out __tempPick))
                {
                    m_HitEffect.transform.position = __tempPick.point;

                    Vector3 dir = __tempPick.point - transform.position;
                    dir.z = 0;
                    float length = dir.magnitude;

                    _OnUpdateMesh(1, length);

                    _OnAttack(ref __tempPick);
                }
                else
                {
                    EndAttack();
                }
                m_AttackTimer -= Time.deltaTime;
            }
            else
            {
                // The damage phase has run out.
                EndAttack();
            }
        }
    }

    public virtual void EndAttack()
    {
        m_AttackTimer = 0;
        m_GrowthTimer = 0;

        if (_renderer != null)
        {
            _renderer.enabled = false;
        }

        target = null;

        if (m_HitEffect != null)
            m_HitEffect.Stop();
    }

    /// <summary>
    /// Growth lasts twice dsc; for example, dsc 0.2 gives 0.4 s of widening before the first
    /// damage. If the initial test ray finds nothing, the beam is reset and false is returned.
    /// </summary>
    public virtual bool Attack(Unit t, AttackInfo info)
    {
        target = t;
        m_Info = info;
        m_GrowthTimer = m_GrowthTime = info.dsc * 2;
        m_AttackTimer = m_Info.duration;
        _dscTimer = 0;

        if (_TakeAttack(out __tempPick, true) == false)
        {
            EndAttack();
            return false;
        }

        _renderer.enabled = true;
        m_HitEffect.Play();

        return true;
    }

    /// <summary>
    /// Casts from the beam origin along up, out to distance, on the target's unit mask.
    /// RaycastNonAlloc returns hits nearest first, so the loop stops at the first working shield or
    /// the nearest hit that IsTarget accepts. A shield that is not working is overwritten by the
    /// IsTarget test on the same hit.
    /// </summary>
    public bool _TakeAttack(out TargetPick pick, bool testOnly = false)
    {
        // The cooldown only advances on damaging calls.
        if (!testOnly && _dscTimer > 0)
            _dscTimer -= Time.deltaTime;

        Vector3 dir = transform.up;

        var hitsCount = Physics2D.RaycastNonAlloc(transform.position, dir, __tempHits, distance, LayerManager.GetLayer(target).unitMask);

        pick = TargetPick.none;

        for (int i = 0; i < hitsCount; i++)
        {
            if (__tempHits[i].collider.tag == "Shield")
            {
                pick = TargetPick.From(ref __tempHits[i]);
                if (pick.shield != null && pick.shield.IsWork())
                    break;
            }

            pick = TargetPick.IsTarget(target, ref __tempHits[i]);
            if (pick)
            {
                break;
            }
        }

        if (pick)
        {
            pick.ToShield();

            if (!testOnly && _dscTimer <= 0)
            {
                {
                    m_Info.AttackOn(pick, transform.position, m_myUnit, "NONE", m_Faction);
                    // Adding rather than assigning keeps the overshoot. For example, a timer of
                    // -0.03 with dsc 0.2 becomes 0.17, so the hit rate averages one per dsc.
                    _dscTimer += m_Info.dsc;
                }
            }

            // A hit on a dead unit counts as a miss, and Update then ends the beam.
            if (!pick.isUnitAlive)
                return false;

            return true;
        }

        return false;
    }

    protected virtual void OnDestroy()
    {
        // The hit effect belongs to this beam and is freed with it.
        if (m_HitEffect != null)
            m_HitEffect.Free();
    }
}
