/*
 * Wraps the required TrailRenderer. Play enables it tinted toward the given color, Stop disables
 * it, and MC_SetSpeed sets the trail's lifetime so its length stays near trailLength at the given
 * speed.
 */
using UnityEngine;

[RequireComponent(typeof(TrailRenderer))]
public class TrailEffect : Effect
{
    private TrailRenderer _renderer = null;
    public float whiteLerpWhenUseFactionColor = 0.3f;
    public float trailLength = 200;
    void Awake()
    {
        _renderer = gameObject.GetComponent<TrailRenderer>();
    }

    public void MC_SetSpeed(float speed)
    {
        // Lifetime is distance over speed: 200 / 400 gives 0.5 s.
        _renderer.time = trailLength / speed;
    }

    public override void Play(Color color)
    {
        _renderer.enabled = true;
        // Mixes the color 30% toward white by default while keeping the renderer's existing alpha.
        _renderer.startColor = VSUtils.Alpha(Color.Lerp(color, Color.white, whiteLerpWhenUseFactionColor), _renderer.startColor.a);
        _renderer.endColor = VSUtils.Alpha(Color.Lerp(color, Color.white, whiteLerpWhenUseFactionColor), _renderer.endColor.a);
    }

    public override void Stop()
    {
        _renderer.enabled = false;
    }

    void OnEnable()
    {
        // Clears points left from before the object was disabled, so no streak joins the old and
        // new positions.
        gameObject.GetComponent<TrailRenderer>().Clear();
    }
}
