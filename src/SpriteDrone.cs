using UnityEngine;

/// <summary>
/// A drone light that pulses its alpha between minAlpha and maxAlpha. The pulse period is one of
/// three durations; the fast one uses the fast colour, the normal and slow ones the slow colour.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteDrone : MonoBehaviour
{
    public float durationFast = 0.2f;
    public float durationNormal = 0.6f;
    public float durationSlow = 1.2f;
    public float minAlpha = 0.2f;
    public float maxAlpha = 1f;

    private SpriteRenderer _renderer;
    private Color _colorFast = Color.white;
    private Color _colorSlow = Color.white;
    private bool _fast;
    private float _duration;
    private float _timer;

    void Awake()
    {
        _renderer = GetComponent<SpriteRenderer>();
        _duration = durationNormal;
    }

    public void SetColorFast(Color color)
    {
        _colorFast = color;
    }

    public void SetColorSlow(Color color)
    {
        _colorSlow = color;
    }

    public void SetDurationFast()
    {
        _duration = durationFast;
        _fast = true;
    }

    public void SetDurationNormal()
    {
        _duration = durationNormal;
        _fast = false;
    }

    public void SetDurationSlow()
    {
        _duration = durationSlow;
        _fast = false;
    }

    void Update()
    {
        if (Common.pause)
            return;

        // One period is a rise and a fall, each half the duration.
        _timer = Mathf.Repeat(_timer + Time.deltaTime, _duration);
        float weight = Mathf.PingPong(_timer * 2f / _duration, 1f);
        _renderer.color = VSUtils.Alpha(_fast ? _colorFast : _colorSlow, Mathf.Lerp(minAlpha, maxAlpha, weight));
    }
}
