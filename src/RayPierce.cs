/*
 * RayPierce is a beam weapon drawn as a single quad built in New. Attack shows the beam and starts
 * a 0.4 s animation. The width grows over the first 0.2 s and shrinks over the last 0.2 s, and the
 * beam is hidden afterwards. A coroutine deals damage once, 0.15 s after Attack. It box-casts a
 * width by distance rectangle along the facing and hits every opposing target that is not ignored,
 * not covered by another shield and not filtered. While one beam is showing, further Attack calls
 * are ignored.
 */
using UnityEngine;
using System.Collections;

public class RayPierce : MonoBehaviour, IBullet
{
    AttackUtils.AttackRangeFilter m_Filter = new AttackUtils.AttackRangeFilter ();

    protected float width;
    protected float distance;
    protected AttackInfo m_Info;
    private const float RAY_SHOW_GROW = 0.2f;
    private const float RAY_SHOW_FADE = 0.2f;

    /// <summary>
    /// Total display time; the fade covers its last RAY_SHOW_FADE seconds.
    /// </summary>
    private const float RAY_SHOW_DURATION = 0.4f;

    /// <summary>
    /// Delay from Attack to the single damage check.
    /// </summary>
    private const float RAY_TAKE_ATTACK = 0.15f;
    protected Unit m_myUnit;
    private bool inAttacking;
    private float m_AttackTimer;
    private Color[] m_Colors;

    private Vector3[] m_Vertices;
    protected int m_Faction;

    protected MeshFilter _filter;
    protected MeshRenderer _renderer;
    /// <summary>
    /// Local scale captured in Init and used as the full-size reference for the beam animation.
    /// </summary>
    protected Vector3 _orginScale;

    public RayPierce ()
    {
    }

    public void Init (Unit fromUnit)
    {
        Init (Vector3.zero, Vector3.zero, fromUnit, -1, null);
    }

    public void Init (Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info)
    {
        _orginScale = transform.localScale;
        this.m_myUnit = fromUnit;
    }

    public void New (Model model, InfoBullet infoBullet, int faction)
    {
        distance = infoBullet.param.GetFloat ("distance");
        width = model.infoModel.param.GetFloat ("width");
        // A width on the bullet replaces the model width only when it is positive; -1 means it is
        // unset.
        float w = infoBullet.param.GetFloat ("width", -1);
        if (w > 0) width = w;
        float textureLength = model.infoModel.param.GetFloat ("textureLength", 100);

        m_Faction = faction;
        Color color = model.color;
        _filter = gameObject.GetComponent<MeshFilter> ();
        _renderer = gameObject.GetComponent<MeshRenderer> ();
        Mesh mesh = GetComponent<MeshFilter> ().mesh;
        _renderer.sortingLayerName = "Flyer";
        _renderer.sortingOrder = 100;
        Vector2[] uvs;
        int[] triangles = new int[6];
        m_Vertices = new Vector3[4]; 

        m_Colors = new Color[4];
        uvs = new Vector2[4];
        // The v coordinate runs from 0 to distance / textureLength; distance 500 with
        // textureLength 100 spans v 0 to 5 along the beam.
        float l = distance / textureLength;
        uvs [0] = new Vector2 (0, 0);
        uvs [1] = new Vector2 (1, 0);
        uvs [2] = new Vector2 (0, l);
        uvs [3] = new Vector2 (1, l);
        // Triangles 0-3-1 and 0-2-3 form the quad.
        triangles [0] = 0;
        triangles [1] = 3;
        triangles [2] = 1;
        triangles [3] = 0;
        triangles [4] = 2;
        triangles [5] = 3;
        m_Colors [0] = color;
        m_Colors [1] = color;
        m_Colors [2] = color;
        m_Colors [3] = color;
        // The quad is width wide and 1 unit tall, starting at the pivot; its length comes from the
        // y scale set in _OnUpdateMesh.
        m_Vertices [0] = new Vector3 (-width / 2, 0, 0);
        m_Vertices [1] = new Vector3 (width / 2, 0, 0);
        m_Vertices [2] = new Vector3 (-width / 2, 1, 0);
        m_Vertices [3] = new Vector3 (width / 2, 1, 0);
        mesh.vertices = m_Vertices;
        mesh.colors = m_Colors;
        mesh.triangles = triangles;
        mesh.uv = uvs;
        // Hidden until Attack.
        _renderer.enabled = false;
        mesh.RecalculateBounds ();
    }

    protected virtual void _OnUpdateMesh (float growth, float length)
    {
        // x scales by the growth ratio and y by length, so the 1-unit quad reaches distance times
        // the original y scale.
        transform.localScale = new Vector3 (growth * _orginScale.x, length * _orginScale.y, 1f);
    }

    void Update ()
    {
        if (Common.pause)
            return;
        if (!inAttacking)
            return;
        m_AttackTimer += Time.deltaTime;
        // At timer 0.1 the ratio is 0.1/0.2 = 0.5; at 0.3 it is (0.4-0.3)/0.2 = 0.5, so the width
        // rises and falls symmetrically.
        if (m_AttackTimer > RAY_SHOW_DURATION) {
            inAttacking = false;
            _renderer.enabled = false;
        } else if (m_AttackTimer < RAY_SHOW_GROW) {
            float l = distance;
            float ratio = m_AttackTimer / RAY_SHOW_GROW;
            _OnUpdateMesh (ratio, l);
        } else {
            float ratio = (RAY_SHOW_DURATION - m_AttackTimer) / RAY_SHOW_FADE;
            _OnUpdateMesh (ratio, distance);
        }
    }

    public void Attack (AttackInfo info)
    {
        if (!m_myUnit.isValid)
            return;
        // A new attack cannot start while the current beam is still showing.
        if (inAttacking)
            return;
        m_Info = info;
        inAttacking = true;
        m_AttackTimer = 0;
        _renderer.enabled = true;
        StartCoroutine (_TakeAttack ());
    }

    private IEnumerator _TakeAttack ()
    {
        yield return new WaitForSeconds (RAY_TAKE_ATTACK);
        if (m_myUnit != null) {
            Vector3 dir = transform.up;
            // The box centre sits halfway along the beam, rotated to the facing; a zero cast
            // direction makes this an overlap test.
            Vector3 center = transform.position + dir * distance / 2;
            Vector2 size = new Vector2 (width, distance);
            RaycastHit2D[] targets = Physics2D.BoxCastAll (center, size, VSUtils.DirToAngle (dir), new Vector2 (0, 0), Mathf.Infinity, LayerManager.GetLayer (m_myUnit).oppUnitMask);
            m_Filter.Clear ();
            for (int i = 0; i < targets.Length; i++) {
                TargetPick targetPick = TargetPick.From (ref targets [i]);
                targetPick.ToShield ();
                if (targetPick) {
                    Unit u = targetPick.GetOwnUnit ();
                    // Targets the attack info marks as ignored take no damage.
                    if (m_Info.IsIgnore (u))
                        continue;
                    if (u.IsProjectByOtherShield ())
                        continue;
                    if (m_Filter.Test (ref targetPick)) {
                        m_Info.AttackOn (targetPick, transform.position, m_myUnit, m_Info.hitEffect, m_Faction);
                    }
                }
            }            
        }
    }
}
