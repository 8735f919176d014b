using UnityEngine;

/// <summary>
/// The visible shield bubble, shown while the shield is up. Its sprites take the faction colour at
/// their own alpha times alphaScale (big shields draw fainter).
/// </summary>
public class ShieldOnEffect : MonoBehaviour
{
    public float alphaScale = 1f;

    private SpriteRenderer[] _renderers;
    private float[] _alphas;

    void Awake()
    {
        // Collected before Shield parents the shine effects under this object, so only the
        // bubble's own sprites are coloured here.
        _renderers = GetComponentsInChildren<SpriteRenderer>();
        _alphas = new float[_renderers.Length];
        for (int i = 0; i < _renderers.Length; i++)
        {
            _alphas[i] = _renderers[i].color.a;
        }
    }

    public void SetColor(Color c)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].color = VSUtils.Alpha(c, _alphas[i] * alphaScale);
        }
    }
}
