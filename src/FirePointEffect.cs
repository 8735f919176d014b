using UnityEngine;

/// <summary>
/// Muzzle flash on a weapon's fire point. Play shows the flash sprites at full size and alpha and
/// fades and shrinks them out over duration; particle systems under it are restarted.
/// </summary>
public class FirePointEffect : MonoBehaviour
{
    public float duration = 0.12f;
    public float endScale = 0.5f;

    private SpriteRenderer[] _renderers;
    private ParticleSystem[] _particles;
    private Vector3 _orginScale;
    private float _timer;

    void Awake()
    {
        _renderers = GetComponentsInChildren<SpriteRenderer>();
        _particles = GetComponentsInChildren<ParticleSystem>();
        _orginScale = transform.localScale;
        _Show(false);
    }

    public void Play()
    {
        _timer = duration;
        transform.localScale = _orginScale;
        _Show(true);
        for (int i = 0; i < _particles.Length; i++)
        {
            _particles[i].Play();
        }
    }

    void Update()
    {
        if (Common.pause || _timer <= 0)
            return;

        _timer -= Time.deltaTime;
        if (_timer <= 0)
        {
            _Show(false);
            return;
        }
        // weight runs from 1 at the shot down to 0 at the end of the flash.
        float weight = _timer / duration;
        transform.localScale = _orginScale * Mathf.Lerp(endScale, 1f, weight);
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].color = VSUtils.Alpha(_renderers[i].color, weight);
        }
    }

    void _Show(bool yes)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = yes;
            if (yes)
                _renderers[i].color = VSUtils.Alpha(_renderers[i].color, 1f);
        }
    }
}
