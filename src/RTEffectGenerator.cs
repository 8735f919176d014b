/*
 * Renders a GameObject offscreen into a new RenderTexture and post-processes it into an outline or
 * a glow. A single hidden, disabled camera placed far from the scene does the work. _Begin moves
 * the target in front of it with unit scale and no rotation, the camera draws it once with a
 * solid-colour shader, and _End puts the target back. The silhouette is then blurred by
 * ping-ponging between two temporary textures with growing tap offsets and finished into the first
 * texture, which goes back to the caller.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class RTEffectGenerator : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so any added instance of this component becomes the instance, not only the one
    /// made by Inst.
    /// </summary>
    private static RTEffectGenerator m_Instance;

    // The material that draws the target as a solid shape
    private Material m_SolidMat;

    // The material used to blur the sprites
    private Material m_ShapeBlurMaterial;

    // The material used for a cut-off sample operation
    private Material m_CutoffMaterial;

    // The material used to compose the outline
    private Material m_CompositeMaterial;

    private Material m_BlurMaterial;

    private Vector3 m_TargetOldPosition;

    private Vector3 m_TargetOldEulerAngles;

    private Vector3 m_TargetOldScale;

    private int m_TargetOldLayer;


    public static RTEffectGenerator Inst()
    {
        if (m_Instance == null)
        {
            // Awake runs during AddComponent and moves the object to (99999, 99999, -10), so the
            // camera ends up there. The camera stays disabled and only renders through explicit
            // RenderWithShader calls.
            GameObject go = new GameObject("RTCamera");
            go.transform.position = new Vector3(9999999f, 9999999f, -10f);
            Camera cam = go.AddComponent<Camera>();
            cam.clearFlags = CameraClearFlags.SolidColor;
            cam.backgroundColor = Color.black;
            cam.orthographic = true;
            cam.orthographicSize = 5f;
            cam.nearClipPlane = 0.3f;
            cam.farClipPlane = 1000f;
            cam.enabled = false;
            m_Instance = go.AddComponent<RTEffectGenerator>();
        }

        return m_Instance;
    }

    /// <summary>
    /// Creates nothing. It returns null and disables this component when the shader is missing,
    /// returns null when the shader is unsupported, and otherwise returns the passed material as
    /// is.
    /// </summary>
    protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
    {
        if (!s)
        {
            Debug.Log("Missing shader in " + ToString());
            enabled = false;
            return null;
        }
        else if (s.isSupported && m2Create && m2Create.shader == s)
        {
            return m2Create;
        }
        else 
        {
            if (!s.isSupported)
            {
                return null;
            }
            else
            {
                return m2Create;
            }
        }
    }

    public void Awake()
    {
        m_Instance = this;
        // Shader.Find only finds shaders included in the build. The materials are hidden and not
        // saved, and OnDestroy destroys them.
        m_SolidMat = new Material(Shader.Find("RTEffect/Solid"));
        m_SolidMat.hideFlags = HideFlags.HideAndDontSave;

        m_ShapeBlurMaterial = new Material(Shader.Find("RTEffect/ShapeBlur"));
        m_ShapeBlurMaterial.hideFlags = HideFlags.HideAndDontSave;

        m_BlurMaterial = new Material(Shader.Find("RTEffect/Blur"));
        m_BlurMaterial.hideFlags = HideFlags.HideAndDontSave;

        m_CutoffMaterial = new Material(Shader.Find("RTEffect/CutoffBody"));
        m_CutoffMaterial.hideFlags = HideFlags.HideAndDontSave;

        m_CompositeMaterial = new Material(Shader.Find("RTEffect/Composer"));
        m_CompositeMaterial.hideFlags = HideFlags.HideAndDontSave;

        transform.position = new Vector3(99999, 99999, -10);
    }

    private void OnDestroy()
    {
        DestroyImmediate(m_SolidMat);
        DestroyImmediate(m_ShapeBlurMaterial);
        DestroyImmediate(m_CutoffMaterial);
        DestroyImmediate(m_CompositeMaterial);
        DestroyImmediate(m_BlurMaterial);
    }

    /// <summary>
    /// The caller owns the returned texture: it is created with new rather than taken from the
    /// temporary pool, and nothing here releases it.
    /// </summary>
    public RenderTexture _Begin( GameObject target, float x, float y ) {
        RenderTexture renderTexture = new RenderTexture((int)x, (int)y, 0, RenderTextureFormat.ARGB32);
        renderTexture.useMipMap = true;
        renderTexture.filterMode = FilterMode.Bilinear;
        renderTexture.depth = 0;
        renderTexture.autoGenerateMips = true;
        renderTexture.Create();
        GetComponent<Camera>().targetTexture = renderTexture;
        // An orthographic size of half the height gives one world unit per pixel; e.g. y = 128
        // gives size 64, so the view is 128 units tall.
        float scaleRate = y / 2;
        GetComponent<Camera>().orthographicSize = scaleRate;
        // The old transform is held in fields, so each _Begin must be followed by _End before the
        // next _Begin.
        m_TargetOldPosition = target.transform.position;
        m_TargetOldEulerAngles = target.transform.eulerAngles;
        m_TargetOldScale = target.transform.localScale;
        Vector3 pos = transform.position;
        // The camera sits at z = -10 with a near plane of 0.3, so a target at z = 0 lies inside
        // its range.
        pos.z = 0;
        target.transform.localScale = Vector3.one;
        target.transform.position = pos;
        target.transform.eulerAngles = Vector3.zero;

        return renderTexture;
    }

    private void _End( GameObject target ) {
        target.transform.position = m_TargetOldPosition;
        target.transform.eulerAngles = m_TargetOldEulerAngles;
        target.transform.localScale = m_TargetOldScale;
    }

    /// <summary>
    /// x and y come back enlarged to the texture size actually used: doubled for outlines and
    /// quadrupled for glows. E.g. 64×32 becomes a 128×64 outline texture.
    /// </summary>
    public RenderTexture Create( RTEffectType type, GameObject target, ref float x, ref float y ) {
        switch ( type ) {
            case RTEffectType.Outterline:
                return CreateOutterline( target, ref x, ref y);
            case RTEffectType.Glow:
                return CreateGlow(target, ref x, ref y);
            default:
                return null;
        }
    }

    public RenderTexture CreateOutterline(GameObject target, ref float x, ref float y) {

        int iteration = 5;
        float spread = 0.5f;

        x = x * 2;
        y = y * 2;

        RenderTexture renderTexture1 = _Begin(target, x, y);
        GetComponent<Camera>().RenderWithShader(m_SolidMat.shader, string.Empty);
        _End(target);

        // With the constants above these clamps change nothing; they bound iteration to 0–15 and
        // spread to 0.5–6.
        iteration = Mathf.Clamp(iteration, 0, 15);
        spread = Mathf.Clamp(spread, 0.5f, 6.0f);

        RenderTexture rtA = RenderTexture.GetTemporary(renderTexture1.width, renderTexture1.height, 0);
        RenderTexture rtB = RenderTexture.GetTemporary(renderTexture1.width, renderTexture1.height, 0);

        Graphics.Blit(renderTexture1, rtA);

        // Each pass flips the flag: true means the latest blur result is in rtA, false means it is
        // in rtB. Five passes with offsets 0.5, 1.0, 1.5, 2.0 and 2.5 leave it in rtB.
        bool srcToRt1 = true;
        for (int i = 0; i < iteration; i++) {
            if (srcToRt1) {
                _FourTapCone(rtA, rtB, m_ShapeBlurMaterial, i, spread);
            } else {
                _FourTapCone(rtB, rtA, m_ShapeBlurMaterial, i, spread);
            }
            srcToRt1 = !srcToRt1;
        }

        // The cutoff pass draws the solid render into the buffer holding the last blur result, and
        // the composite pass writes that buffer back into renderTexture1.
        if (srcToRt1) {
            Graphics.Blit(renderTexture1, rtA, m_CutoffMaterial);
            Graphics.Blit(rtA, renderTexture1, m_CompositeMaterial);
        } else {
            Graphics.Blit(renderTexture1, rtB, m_CutoffMaterial);
            Graphics.Blit(rtB, renderTexture1, m_CompositeMaterial);
        }
        RenderTexture.ReleaseTemporary(rtA);
        RenderTexture.ReleaseTemporary(rtB);
        // Detaching the texture from the camera and clearing the active target leaves nothing
        // bound to the returned texture.
        GetComponent<Camera>().targetTexture = null;
        RenderTexture.active = null;

        return renderTexture1;
    }

    public RenderTexture CreateGlow(GameObject target, ref float x, ref float y) {

        int iteration = 8;
        float spread = 4f;

        x = x * 4;
        y = y * 4;

        float newX = x;
        float newY = y;

        RenderTexture renderTexture1 = _Begin(target, newX, newY);


        GetComponent<Camera>().RenderWithShader(m_SolidMat.shader, string.Empty);
        _End(target);

        iteration = Mathf.Clamp(iteration, 0, 15);
        spread = Mathf.Clamp(spread, 0.5f, 6.0f);

        RenderTexture rt1 = RenderTexture.GetTemporary(renderTexture1.width, renderTexture1.height, 0);
        RenderTexture rt2 = RenderTexture.GetTemporary(renderTexture1.width, renderTexture1.height, 0);
        Graphics.Blit(renderTexture1, rt1);

        // With eight passes at offsets 0.5 to 28.5 the flag ends true, so the last blur result
        // sits in rt1. The final tap copies it into renderTexture1 with iteration 9, an offset of
        // 36.5.
        bool toRt1 = true;
        int i = 0;
        for (i = 0; i < iteration; i++) {
            if (toRt1) {
                _FourTapCone(rt1, rt2, m_BlurMaterial, i, spread);
            } else {
                _FourTapCone(rt2, rt1, m_BlurMaterial, i, spread);
            }
            toRt1 = !toRt1;
        }

        if (toRt1) {
            _FourTapCone(rt1, renderTexture1, m_BlurMaterial, i + 1, spread);
        } else {
            _FourTapCone(rt2, renderTexture1, m_BlurMaterial, i + 1, spread);
        }

        RenderTexture.ReleaseTemporary(rt1);
        RenderTexture.ReleaseTemporary(rt2);

        GetComponent<Camera>().targetTexture = null;
        RenderTexture.active = null;

        return renderTexture1;
    }

    private void _FourTapCone(RenderTexture source, RenderTexture dest, Material material, float off) {
        Graphics.BlitMultiTap(source, dest, material, new Vector2(off, off));
        // The source is read for the last time in this pass, so its contents are discarded.
        source.DiscardContents();
    }

    private void _FourTapCone(RenderTexture source, RenderTexture dest, Material material, int iteration, float spread) {
        // The tap offset grows linearly: 0.5 + iteration × spread.
        float ofs = 0.5f + (float)iteration * spread;
        Graphics.BlitMultiTap(source, dest, material, new Vector2(ofs, ofs));
        source.DiscardContents();
    }

    private void _DownSample(RenderTexture source, RenderTexture dest, Material material) {
        float off = 1f;
        // Samples four diagonal taps at offsets of ±1 on both axes.
        Graphics.BlitMultiTap(source, dest, material, new Vector2(-off, -off), new Vector2(-off, off), new Vector2(off, off), new Vector2(off, -off));
    }
}
