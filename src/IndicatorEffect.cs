using UnityEngine;

/// <summary>
/// Indicator light of an "Indicator*" slot: the child sprites take the colour; Play shows them and
/// Stop hides them.
/// </summary>
public class IndicatorEffect : Effect
{
    private SpriteRenderer[] _renderers;

    private void Awake()
    {
        _renderers = GetComponentsInChildren<SpriteRenderer>();
    }

    public override void Play(Color color)
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            // The sprite keeps its own alpha.
            _renderers[i].color = VSUtils.Alpha(color, _renderers[i].color.a);
        }
        Play();
    }

    public override void Play()
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = true;
        }
    }

    public override void Stop()
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            _renderers[i].enabled = false;
        }
    }
}
