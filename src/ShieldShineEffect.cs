using UnityEngine;

/// <summary>
/// Flash on the shield where a hit landed. Play turns it to the hit angle and fades it in and out
/// over duration; at its peak a sprite shows its own alpha times alphaScale.
/// </summary>
public class ShieldShineEffect : MonoBehaviour
{
    public float alphaScale = 1f;
    public float duration = 0.4f;

    private SpriteRenderer[] _renderers;
    private float[] _alphas;
    private Color _color = Color.white;
    private float _leftTime;

    public bool inPlay { get { return _leftTime > 0; } }
    public float playLeftTime { get { return _leftTime; } }

    void Awake()
    {
        _renderers = GetComponentsInChildren<SpriteRenderer>();
        _alphas = new float[_renderers.Length];
        for (int i = 0; i < _renderers.Length; i++)
        {
            _alphas[i] = _renderers[i].color.a;
        }
        _Apply(0);
    }

    public void SetColor(Color c)
    {
        _color = c;
        _Apply(0);
    }

    /// <summary>
    /// angle is the hit direction in degrees, relative to the shield.
    /// </summary>
    public void Play(float angle)
    {
        transform.localEulerAngles = new Vector3(0, 0, angle);
        _leftTime = duration;
    }

    void Update()
    {
        if (Common.pause || _leftTime <= 0)
            return;

        _leftTime -= Time.deltaTime;
        if (_leftTime < 0)
            _leftTime = 0;
        // 0 at both ends of the play and 1 in the middle.
        _Apply(Mathf.PingPong((1f - _leftTime / duration) * 2f, 1f));
    }

    void _Apply(float weight)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].color = VSUtils.Alpha(_color, _alphas[i] * alphaScale * weight);
        }
    }
}
