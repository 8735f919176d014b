/*
 * Pulses a glow, core and shine sprite between configured minimum and maximum alpha, and
 * optionally between two scales, by running a timer back and forth over a duration picked at
 * random in Awake. Awake fixes the duration and base scale, then calls the parameterless Play,
 * which resets the sprites to their minimum state. Update then turns the timer into a 0–1 weight
 * each frame and lerps every alpha and the scale by it. The colour overload only sets tints,
 * because Update rewrites alpha alone and leaves RGB as set there.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LightShineEffect : Effect {

    /// <summary>
    /// Runs between 0 and duration; m_TimerDir is +1 or -1 and flips at either end, so the pulse
    /// rises and then falls back.
    /// </summary>
    private float m_Timer;
    private float m_TimerDir;
    private bool m_Playing = true;

    public SpriteRenderer glow;
    public SpriteRenderer core;
    public SpriteRenderer shine;
    public Color color;
    public float minCoreAlpha = 0.3f;
    public float maxCoreAlpha = 0.75f;
    public float maxShineAlpha = 0.8f;
    public float minGlowAlpha = 0.2f;
    public float maxGlowAlpha = 0.3f;
    public float minScale = 1.0f;
    public float maxScale = 1.2f;
    public float minShineAlpha;
    public bool scaleTrans;

    private float duration;
    /// <summary>
    /// Base x scale captured once in Awake; all scaling multiplies it, so x drives both x and y.
    /// </summary>
    private float orginScale;

    void OnEnable() {
    }

    public override void Play( Color color ) {
        this.color = color;
        glow.color = VSUtils.Alpha( color, minCoreAlpha );
        core.color = VSUtils.Alpha( Color.Lerp( color, Color.white, 0.5f ), minGlowAlpha );
        core.color = VSUtils.Alpha( Color.Lerp( color, Color.white, 0.7f ), maxShineAlpha );
    }

    void Awake() {
        // The int overload of Range excludes its max, so this is a 50/50 pick between a slow pulse
        // of 0.9–1.2 s and a fast one of 0.2–0.5 s.
        if ( UnityEngine.Random.Range( 0, 2 ) == 1 ) {
            duration = UnityEngine.Random.Range( 0.9f, 1.2f );
        } else {
            duration = UnityEngine.Random.Range( 0.2f, 0.5f );
        }
        orginScale = transform.localScale.x;
        Play();
    }

    void Update() {
        if ( Common.pause ) {
            return;
        }
        if ( !m_Playing ) {
            return;
        }
        if ( this.duration <= 0 ) {
            return;
        }

        m_Timer += UnityEngine.Time.deltaTime * m_TimerDir;
        // Example: with duration 0.5 and timer 0.48, a step of 0.05 gives 0.53, so the direction
        // flips and the clamp below pulls the timer back to 0.5.
        if ( m_Timer > this.duration || m_Timer < -0.001f ) {
            m_TimerDir = -m_TimerDir;
        }
        m_Timer = Mathf.Clamp( m_Timer, 0, this.duration );

        // Example: duration 1 and timer 0.5 give weight 0.5, so with the defaults the scale is 1.1
        // and core alpha is 0.525.
        float weight = m_Timer / this.duration;
        if ( scaleTrans ) { 
            float scale = Mathf.Lerp( minScale, maxScale, weight );
            transform.localScale = new Vector3( orginScale * scale, orginScale * scale, 1 );
        }

        float core_alpha = Mathf.Lerp( minCoreAlpha, maxCoreAlpha, weight );
        core.color = VSUtils.Alpha( core.color, Mathf.Lerp( minCoreAlpha, maxCoreAlpha, weight ) );
        glow.color = VSUtils.Alpha( glow.color, Mathf.Lerp( minGlowAlpha, maxGlowAlpha, weight ) );
        shine.color = VSUtils.Alpha( shine.color, Mathf.Lerp( minShineAlpha, maxShineAlpha, weight ) );
            
    }

    public void Play() {
        m_Playing = true;
        glow.enabled = true;
        core.enabled = true;
        transform.localScale = Vector3.one * orginScale * minScale;
        glow.color = VSUtils.Alpha( glow.color, minGlowAlpha );
        core.color = VSUtils.Alpha( core.color, minCoreAlpha );
        shine.color = VSUtils.Alpha( core.color, minShineAlpha );
        m_Timer = 0;
        m_TimerDir = 1;

        if ( duration <= 0 ) {
            if ( scaleTrans ) {
                transform.localScale = Vector3.one * maxScale * orginScale;
            }
            glow.color = VSUtils.Alpha( glow.color, minGlowAlpha );
            core.color = VSUtils.Alpha( core.color, minCoreAlpha );
            shine.color = VSUtils.Alpha( core.color, minShineAlpha );
        }
    }
}
