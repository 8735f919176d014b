/*
 * Draws a beam quad from a unit to a linked target and heals that target while a 2D raycast keeps
 * reaching it. New builds the quad mesh and two hit effects from model data. Init binds the source
 * unit, heal rate and range. Link adds a buff to the target, starts a 0.5 s grow-in and shows the
 * beam. Each Update re-aims and re-stretches the quad through _TakeLink, which only tests line of
 * sight during the grow-in and afterwards also heals every half second. A failed test or an
 * invalid target leads to EndLink, which cancels the buff and hides everything.
 */
using UnityEngine;

public class MedicLink : MonoBehaviour, IBullet {
    public Unit target { get; protected set; }
    /// <summary>
    /// True while linked to a still-valid target; inMedic also needs the last heal check to have
    /// found the target below full hp.
    /// </summary>
    public bool inLink {
        get {
            return m_InLink && target != null && target.isValid;
        }
    }
    public bool inMedic {
        get {
            return m_InLink && m_InMedic && target != null && target.isValid;
        }
    }

    protected int hpRecoverPerSec;
    protected Unit m_myUnit;
    protected bool m_InLink;
    protected bool m_InMedic;
    protected float m_GrowthTimer;
    protected float m_GrowthTime = 0.25f;
    protected float width = 64;
    protected Vector3[] m_Vertices;
    protected Vector2[] m_UV;
    protected Color[] m_Colors;
    protected float m_SpeedAdd;

    protected HitLance2Effect m_HitEffect2;
    protected HitLance2Effect m_HitEffect1;
    protected string hitEffectType = "MedicLink";

    protected MeshRenderer _renderer;
    protected MeshFilter _filter;
    protected int _faction;
    protected Vector3 _orginScale;
    /// <summary>
    /// Heal tick length in seconds; each tick adds hpRecoverPerSec * dsc, truncated to an int.
    /// </summary>
    const float dsc = 0.5f;
    float _dscTimer;
    Color _color;
    protected BuffMedicLink buff;

    public virtual void New( Model model, InfoBullet infoBullet, int faction ) {
        _faction = faction;
        // Stays 0 when the param is absent; Init can only raise it to the fire distance.
        distance = infoBullet.param.GetFloat( "distance", 0f );
        infoHitEffect = model.infoModel.param.GetStr( "hitEffect", string.Empty );
        width = model.infoModel.param.GetFloat( "width", 0 );

        _filter = gameObject.GetComponent<MeshFilter>();
        _renderer = gameObject.GetComponent<MeshRenderer>();

        Mesh mesh = _filter.mesh;
        _renderer.sortingLayerName = "Flyer";
        _renderer.sortingOrder = -10;
        _color = Common.factions[faction].focusColor;

        m_HitEffect2 = EffectManager.CreateEffect<HitLance2Effect>( "Hit", infoHitEffect, _color, Common.factions[faction].style, Const.FAR_AWAY, null );
        m_HitEffect2.SortOrder( gameObject, 1 );
        m_HitEffect1 = EffectManager.CreateEffect<HitLance2Effect>( "Hit", infoHitEffect, _color, Common.factions[faction].style, Const.FAR_AWAY, null );
        m_HitEffect1.SortOrder( gameObject, 1 );

        int[] triangles = new int[ 6 ];
        m_Vertices = new Vector3[ 4 ];
        m_Colors = new Color[ 4 ];
        m_UV = new Vector2[ 4 ];

        // A quad of unit height centred on x, width wide, with y running from 0 to 1, so scaling y
        // by the beam length stretches it from the unit's edge to the hit point.
        m_Vertices[ 0 ] = new Vector3( -this.width / 2, 0, 0 );
        m_Vertices[ 1 ] = new Vector3( this.width / 2, 0, 0 );
        m_Vertices[ 2 ] = new Vector3( -this.width / 2, 1, 0 );
        m_Vertices[ 3 ] = new Vector3( this.width / 2, 1, 0 );

        m_Colors[ 0 ] = _color;
        m_Colors[ 1 ] = _color;
        m_Colors[ 2 ] = _color;
        m_Colors[ 3 ] = _color;

        triangles[ 0 ] = 0;
        triangles[ 1 ] = 3;
        triangles[ 2 ] = 1;
        triangles[ 3 ] = 0;
        triangles[ 4 ] = 2;
        triangles[ 5 ] = 3;

        mesh.vertices = m_Vertices;
        mesh.triangles = triangles;
        mesh.uv = m_UV;
        mesh.colors = m_Colors;

        _renderer.enabled = false;
        m_InLink = false;
        target = null;
        m_GrowthTimer = 0;
    }

    public virtual void Init( Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo attackInfo ) {
    }

    public virtual void Init( Unit fromUnit, int hpRecoverPerSec, float fireDistance ) {
        // Captures the prefab scale only on the first Init, because _OnUpdateMesh overwrites
        // localScale afterwards.
        if ( _orginScale == Vector3.zero ) {
            _orginScale = transform.localScale;
        }
        this.m_myUnit = fromUnit;
        if (fireDistance > distance) {
            distance = fireDistance;
        }
        this.hpRecoverPerSec = hpRecoverPerSec;
        // A fresh buff per Init; Link adds this instance to the target and EndLink cancels it.
        buff = new BuffMedicLink( this, m_myUnit );
    }

    public virtual void Update() {
        if ( Common.pause ) {
            return;
        }
        if ( !m_InLink ) {
            return;
        }
        if ( target == null || !target.isValid ) {
            if ( m_InLink ) {
                EndLink();
            }
            return;
        }

        // While m_GrowthTimer is above 0 the link is in its grow-in phase: only a line-of-sight
        // test runs and no healing happens.
        if ( m_GrowthTimer > 0 ) {
            if ( _TakeLink( out __tempPick, true ) ) {
                Vector3 dir = __tempPick.point - m_myUnit.position;
                dir.z = 0;
                // Aligning local up with the direction points the quad's y axis at the hit point;
                // the beam starts at the unit's bound radius.
                transform.up = dir;
                transform.position = m_myUnit.position + dir.normalized * m_myUnit.boundRadius;
                float length = dir.magnitude - m_myUnit.boundRadius;
                // Growth rises from 0 to 1 over m_GrowthTime; e.g. with 0.5 s total and 0.2 s left
                // it is 0.6. Lerp clamps, so it stays within 0–1.
                float growth = Mathf.Lerp( 0, 1, ( m_GrowthTime - m_GrowthTimer ) / m_GrowthTime );
                m_HitEffect2.transform.position = __tempPick.point;
                m_HitEffect1.transform.position =transform.position;
                _OnUpdateMesh( growth, length );
                m_GrowthTimer -= Time.deltaTime;
                if ( m_GrowthTimer <= 0 ) {
                    m_GrowthTimer = 0;
                }
            } else {
                EndLink();
            }

        } else if ( _TakeLink( out __tempPick, false ) ) {
            Vector3 dir = __tempPick.point - m_myUnit.position;
            dir.z = 0;
            transform.up = dir;
            transform.position = m_myUnit.position + dir.normalized * m_myUnit.boundRadius;
            float length2 = dir.magnitude - m_myUnit.boundRadius;
            m_HitEffect2.transform.position = __tempPick.point;
            m_HitEffect1.transform.position = transform.position;
            // Passing -1 leaves the vertex colours as last set during the grow-in and gives the
            // quad a negative x scale, mirroring it around its axis.
            _OnUpdateMesh( -1, length2 );

        } else {
            EndLink();
        }
    }

    protected virtual void _OnUpdateMesh( float growth, float length ) {
        // The x scale carries growth and the y scale carries length in world units, both relative
        // to the captured origin scale.
        transform.localScale = new Vector3( growth * _orginScale.x, length * _orginScale.y, 1 );
        if ( growth > 0 ) {
            m_Colors[ 0 ] = AlralioColor.Alpha( _color, growth );
            m_Colors[ 1 ] = AlralioColor.Alpha( _color, growth );
            m_Colors[ 2 ] = AlralioColor.Alpha( _color, growth );
            m_Colors[ 3 ] = AlralioColor.Alpha( _color, growth );
            _filter.mesh.colors = m_Colors;
        }
    }

    /// <summary>
    /// Each field is checked because OnEnable and OnDisable can call this before New or Link has
    /// set it.
    /// </summary>
    public virtual void EndLink() {
        m_InLink = false;
        if ( _renderer != null ) {
            _renderer.enabled = false;
        }
        if ( target != null ) {
            if ( target.isValid ) {
                target.buffList.CancelBuff( buff );
            }
            target = null;
        }
        if ( buff != null ) {
            buff.start = false;
        }
        _dscTimer = 0;

        if ( m_HitEffect2 ) {
            m_HitEffect2.Stop();
        }
        if ( m_HitEffect1 ) {
            m_HitEffect1.Stop();
        }
    }

    public bool Link( Unit t ) {
        target = t;
        buff.unitOn = t;
        buff.start = false;
        // The buff is added before line of sight is checked; if the check fails, EndLink cancels
        // it again.
        target.buffList.AddBuff( buff, true );
        // Sets both values, so the grow-in lasts 0.5 s whatever m_GrowthTime held before.
        m_GrowthTimer = m_GrowthTime = 0.5f;
        m_InLink = true;
        m_InMedic = false;
        // A zero timer means the first non-test _TakeLink call heals at once.
        _dscTimer = 0f;

        if ( !_TakeLink( out __tempPick, true ) ) {
            EndLink();
            return false;
        }
        if ( m_HitEffect2 ) {
            m_HitEffect2.Play();
        }
        if ( m_HitEffect1 ) {
            m_HitEffect1.Play();
        }
        _renderer.enabled = true;
        return true;
    }

    float distance;
    string infoHitEffect;
    TargetPick __tempPick;
    RaycastHit2D[] __tempHits = new RaycastHit2D[ 32 ];
    public bool _TakeLink( out TargetPick pick, bool testOnly = false ) {
        Vector3 vec = target.position - m_myUnit.position;
        vec.z = 0;

        // Casts from the source unit toward the target, up to distance, against the target layer's
        // unit mask, and takes the first of at most 32 hits that TargetPick accepts as the target
        // itself.
        int count2 = Physics2D.RaycastNonAlloc( m_myUnit.position, vec, __tempHits, distance, LayerManager.GetLayer( target ).unitMask );
        pick = TargetPick.none;
        for ( int i = 0; i < count2; ++i ) {
            pick = TargetPick.IsTarget_OnlyMain( target, ref __tempHits[ i ] );
            if ( pick ) {
                break;
            }
        }

        if ( testOnly ) {
            return pick ? true : false;
        }

        // The timer counts down even on frames without a hit. On a hit it heals once the timer
        // reaches zero and then adds dsc back, so ticks stay about half a second apart.
        _dscTimer -= Time.deltaTime;
        if ( pick ) {
            if ( _dscTimer <= 0 ) {
                if ( target.curHp < target.hp ) {
                    // Example: 25 hp/s gives 12 per tick; at 95 of 100 hp, curHp becomes 107, is
                    // clamped to 100, and the popup shows 5.
                    int adder = ( int ) ( hpRecoverPerSec * dsc );
                    target.curHp += adder;
                    if ( target.curHp > target.hp ) {
                        adder -= target.curHp - target.hp;
                        target.curHp = target.hp;
                    }
                    if ( adder > 0 ) {
                        BattleTextPopManager.DrawAddHp( adder, target.faction, pick.point, false );
                    }
                }
                _dscTimer += dsc;
            }
            // Recomputed after healing, so inMedic turns false once the target is at full hp.
            m_InMedic = target.curHp < target.hp;
            return true;
        }
        return false;
    }

    void OnDestroy() {
        if ( m_HitEffect1 != null ) {
            m_HitEffect1.Free();
        }
        m_HitEffect1 = null;
        if ( m_HitEffect2 != null ) {
            m_HitEffect2.Free();
        }
        m_HitEffect2 = null;
    }

    void OnEnable() {
        EndLink();
    }

    void OnDisable() {
        EndLink();
    }
}
