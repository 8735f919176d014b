/*
 * Beam effect that strikes one chosen target. New builds a single stretchable quad mesh from model
 * and bullet parameters, Init records the firing unit, and Attack aims along transform.up, shows
 * the beam and schedules the damage. While the attack timer runs, Update steps through the
 * sub-textures of the strip, re-measures the distance to the target and stretches the beam to
 * reach it. It ends the attack when the timer expires or the target becomes invalid, and damage
 * lands once, halfway through effectDuration.
 */
using System.Collections;
using UnityEngine;

public class AppointFlash : MonoBehaviour, IBullet
{
    /// <summary>
    /// Seconds left on the current beam; zero means idle.
    /// </summary>
    protected float m_AttackTimer;

    protected Unit m_Target;

    protected AttackInfo m_Info;

    protected  int m_Faction;

    protected float distance;

    protected string hitEffect = string.Empty;

    protected float effectDuration;

    protected Unit m_myUnit;

    //already fetched
    protected MeshFilter _filter;
    protected MeshRenderer _renderer;

    protected Vector3[] _vertices;
    protected Vector2[] _uv;
    protected int subTextureCount = 4;
    protected float textureV0;
    protected float textureV1 = 1;
    protected float width = 32;
    /// <summary>
    /// Added to the measured distance to lengthen or shorten the beam's reach.
    /// </summary>
    protected float lengthAdjust;

    protected float attackDistance;

    /// <summary>
    /// Scale captured at Init; its y is the length factor per unit of distance used when
    /// stretching.
    /// </summary>
    protected Vector3 _orginScale;

    public void Init(Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info)
    {
        _orginScale = transform.localScale;
        m_myUnit = fromUnit;
    }

    //this is preload...
    public void New(Model model, InfoBullet infoBullet, int faction)
    {
        distance = infoBullet.param.GetFloat("distance", 0);

        width = model.infoModel.param.GetFloat("width", 0);
        // A positive bullet width overrides the model width; the -1 default keeps the model value.
        float overrideWidth = infoBullet.param.GetFloat("width", -1f);
        if(overrideWidth > 0){
            width = overrideWidth;
        }
        subTextureCount = model.infoModel.param.GetInt("subTextureCount", 0);
        effectDuration = model.infoModel.param.GetFloat("playDuration", 0);
        textureV1 = model.infoModel.param.GetFloat("textureV1", 0);
        textureV0 = model.infoModel.param.GetFloat("textureV0", 0);
        lengthAdjust = model.infoModel.param.GetFloat("lengthAdjust", 0);

        hitEffect = model.infoModel.param.GetStr("hitEffect", string.Empty);
        m_Faction = faction;

        _filter = gameObject.GetComponent<MeshFilter>();
        Mesh msh = _filter.mesh;
        _renderer = gameObject.GetComponent<MeshRenderer>();
        _renderer.sortingLayerName = "Flyer";
        //define vertices, colors, triangles
        int[] _triangles = new int[6 * 1];
        _vertices = new Vector3[4];
        _uv = new Vector2[4];

        //define vertices
        _vertices[0] = new Vector3(-width / 2, 0, 0);
        _vertices[1] = new Vector3(width / 2, 0, 0);
        _vertices[2] = new Vector3(-width / 2, 1, 0);
        _vertices[3] = new Vector3(width / 2, 1, 0);

        // Starts on sub-texture 0 so the mesh has UVs before first use.
        _UpdateSubTextureUV(0);

        for (int i = 0; i < 1; ++i)
        {
            // Two triangles, (0,3,1) and (0,2,3), cover the quad.
            _triangles[6 * i] = i * 4;
            _triangles[6 * i + 1] = i * 4 + 3;
            _triangles[6 * i + 2] = i * 4 + 1;

            _triangles[6 * i + 3] = i * 4;
            _triangles[6 * i + 4] = i * 4 + 2;
            _triangles[6 * i + 5] = i * 4 + 3;
        }

        msh.vertices = _vertices;
        msh.triangles = _triangles;
        msh.uv = _uv;

        // Kept hidden until Attack finds a target.
        _renderer.enabled = false;

        //should be after triangles and vertices...
        msh.RecalculateBounds();
    }

    public void Init(Unit unit)
    {
        // The other overload only uses the unit; the zero vectors, -1 and null are not read there.
        Init(Vector3.zero, Vector3.zero, unit, -1, null);
    }

    /// <summary>
    /// Selects one vertical slice of a strip cut into subTextureCount equal columns; with 4 columns
    /// and curSub 2 the u range is 0.5 to 0.75, while v spans textureV0 to textureV1.
    /// </summary>
    private void _UpdateSubTextureUV(int curSub){
        float rateW = 1.0f / subTextureCount;
        _uv[0] = new Vector2(curSub * rateW, textureV0);
        _uv[1] = new Vector2((curSub + 1) * rateW, textureV0);
        _uv[2] = new Vector2(curSub * rateW, textureV1);
        _uv[3] = new Vector2((curSub + 1) * rateW, textureV1);
    }

    void OnEnable()
    {
        // The null check is needed because this can run before New has fetched the renderer.
        if (_renderer != null)
        {
            _renderer.enabled = false;
        }
    }

    void OnDisable()
    {
        if (_renderer != null)
        {
            _renderer.enabled = false;
        }
    }
    
    void Update()
    {
        if (Common.pause)
            return;

        if(m_AttackTimer > 0){
            if(m_Target == null || !m_Target.isValid)
            {
                EndAttack();
                return;
            }
            // Maps elapsed time to a frame. With effectDuration 0.4, 4 sub-textures and 0.3 s
            // left, t is 0.25 - 0.01 = 0.24, giving 0.96 and frame 0; near the end t approaches
            // 0.99, giving frame 3. The small offset keeps the index below subTextureCount, and
            // Lerp clamps the negative t at the start to 0.
            int currSubTexture = Mathf.FloorToInt(Mathf.Lerp(0, subTextureCount, (effectDuration - m_AttackTimer)/effectDuration - 0.01f));
            _UpdateSubTextureUV(currSubTexture);
            _filter.mesh.uv = _uv;
            Vector3 dir = transform.up;
            // Re-picked every frame so the beam follows a moving target.
            TargetPick pick = TargetPick.PickAppointed_IgnoreShield(m_Target, transform.position, dir, distance);

            if (pick)
            {
                Vector3 diff = pick.point - transform.position;
                diff.z = 0;
                attackDistance = diff.magnitude + lengthAdjust;
                // x and z are reset to 1; only y carries the length.
                transform.localScale = new Vector3(1f, attackDistance * _orginScale.y, 1f);
            }
            m_AttackTimer -= Time.deltaTime;
            if (m_AttackTimer <= 0)
            {
                EndAttack();
            }
        }
    }


    public void EndAttack() {
		m_Target = null;
        m_AttackTimer = 0;
        _renderer.enabled = false;
    }

	public bool Attack(Unit fromUnit, Unit t, AttackInfo info)
	{
        // Needs Init to have set the firing unit; if that unit is no longer valid the attack is
        // refused.
        if(!m_myUnit.isValid){
            return false;
        }
        Vector3 dir = transform.up;
        m_Faction = fromUnit.faction;
        //after turn, find target, should have direct target.

        //bullet will not ignore the target if the color is you are searching.
        TargetPick pick = TargetPick.PickAppointed_IgnoreShield(t, transform.position, dir, distance);
        if (pick)
        {
            // A pick on a dead unit is rejected without starting the beam.
            if (!pick.isUnitAlive)
            {
                return false;
            }
            m_Target = t;
            m_Info = info;
            m_AttackTimer = effectDuration;
            _renderer.enabled = true;

            _UpdateSubTextureUV(0);
            _filter.mesh.uv = _uv;
            Vector3 diff = pick.point - transform.position;
            diff.z = 0;
            attackDistance = diff.magnitude + lengthAdjust;
            transform.localScale = new Vector3(1, attackDistance * _orginScale.y, 1);
			// Damage uses the pick and position captured now, not the ones Update recomputes
			// later.
			StartCoroutine(_TakeAttack(fromUnit, info, pick, transform.position));
            return true;
        }

		return false;
	}

    IEnumerator _TakeAttack(Unit fromUnit, AttackInfo info, TargetPick pick, Vector3 fromPos)
    {
        // Damage lands halfway through the visible beam.
        yield return new WaitForSeconds(effectDuration/2);
        info.AttackOn(pick, fromPos, fromUnit, hitEffect, m_Faction);
    }
}
