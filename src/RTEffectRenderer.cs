using UnityEngine;

/// <summary>
/// Shows a render-texture effect (outline or glow, made by RTEffectGenerator) of a unit on a quad
/// behind it. One per unit and type, kept as a child named "RTEffect_" + type.
/// </summary>
public class RTEffectRenderer : MonoBehaviour
{
    public Color color = Color.white;

    private Unit _unit;
    private RTEffectType _type;
    private RenderTexture _texture;
    private Material _material;

    public static RTEffectRenderer FindOrCreate(Unit unit, RTEffectType type)
    {
        string nodeName = "RTEffect_" + type;
        Transform node = unit.transform.Find(nodeName);
        if (node != null && node.GetComponent<RTEffectRenderer>() != null)
        {
            return node.GetComponent<RTEffectRenderer>();
        }

        GameObject go = new GameObject(nodeName);
        go.transform.SetParent(unit.transform);
        // Slightly behind the unit so the outline is drawn under it.
        go.transform.localPosition = new Vector3(0, 0, 0.1f);
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        RTEffectRenderer r = go.AddComponent<RTEffectRenderer>();
        r._unit = unit;
        r._type = type;
        return r;
    }

    /// <summary>
    /// Renders the effect texture on the first call and shows it in the current colour.
    /// </summary>
    public void Show()
    {
        if (_texture == null)
        {
            // The generator maps one world unit to one pixel and enlarges x and y to the size it
            // really used.
            float x = Mathf.Max(1f, _unit.boundRadius * 2);
            float y = x;
            _texture = RTEffectGenerator.Inst().Create(_type, _unit.gameObject, ref x, ref y);
            if (_texture == null)
                return;
            _CreateQuad(x, y);
        }
        _material.color = color;
        GetComponent<MeshRenderer>().enabled = true;
    }

    void _CreateQuad(float width, float height)
    {
        MeshFilter mf = gameObject.AddComponent<MeshFilter>();
        MeshRenderer mr = gameObject.AddComponent<MeshRenderer>();

        _material = new Material(Shader.Find("Sprites/Default"));
        mr.material = _material;
        mr.material.mainTexture = _texture;

        Mesh msh = mf.mesh;
        float w = width / 2;
        float h = height / 2;
        msh.vertices = new Vector3[] { new Vector3(-w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, h, 0), new Vector3(w, -h, 0) };
        msh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
        msh.colors = new Color[] { Color.white, Color.white, Color.white, Color.white };
        msh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        msh.RecalculateBounds();
    }

    void OnDestroy()
    {
        if (_material != null)
            Object.DestroyImmediate(_material);
        if (_texture != null)
            Object.DestroyImmediate(_texture);
    }
}
