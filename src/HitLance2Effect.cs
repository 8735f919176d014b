using UnityEngine;

/// <summary>
/// Lasting hit spark at the tip of a lance or medic link. While playing it flashes once per hit
/// interval (SetTime): it jumps to maxScale and full alpha, then shrinks and fades until the next
/// hit.
/// </summary>
public class HitLance2Effect : Effect
{
    public float minScale = 0.6f;
    public float maxScale = 1.2f;
    public float minAlpha = 0.3f;

    private SpriteRenderer[] _renderers;
    private Vector3 _orginScale;
    private float _interval = 0.5f;
    private float _timer;
    private bool _playing;

    void Awake()
    {
        _renderers = GetComponentsInChildren<SpriteRenderer>();
        _orginScale = transform.localScale;
    }

    /// <summary>
    /// Sets the flash interval in seconds, the attack's hit interval (dsc).
    /// </summary>
    public void SetTime(float t)
    {
        _interval = t;
    }

    public override void Play(Color color)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].color = VSUtils.Alpha(color, _renderers[i].color.a);
        }
    }

    public override void Play()
    {
        _playing = true;
        _timer = 0;
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = true;
        }
        _Apply(0);
    }

    public override void Stop()
    {
        _playing = false;
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = false;
        }
    }

    void Update()
    {
        if (Common.pause || !_playing || _interval <= 0)
            return;

        _timer = Mathf.Repeat(_timer + Time.deltaTime, _interval);
        _Apply(_timer / _interval);
    }

    void _Apply(float weight)
    {
        transform.localScale = _orginScale * Mathf.Lerp(maxScale, minScale, weight);
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].color = VSUtils.Alpha(_renderers[i].color, Mathf.Lerp(1f, minAlpha, weight));
        }
    }
}
