/*
 * Recolours every child OneTimePS, plays the root particle system, and frees the effect once that
 * system is no longer alive. The liveness check runs about every 0.1 s rather than every frame.
 */
using UnityEngine;

public class OneTimePS2Effect : Effect {
    private bool startPlay;
    private ParticleSystem _psMain;
    private OneTimePS[] _ps;
    public bool useFactionColor = true;
    private float timer = 0.1f;

    void Awake() {
        _psMain = GetComponent<ParticleSystem>();
        _ps = GetComponentsInChildren<OneTimePS>();
    }

    public override void Play( Color color ) {
        if(useFactionColor) {
            for ( int i = 0; i < _ps.Length; ++i ) {
                _ps[ i ].SetColor( color );
            }
        }
        _psMain.Play();
        startPlay = true;
    }

    void Update() {
        timer -= Time.deltaTime;
        if ( timer > 0 ) {
            return;
        }
        timer = 0.1f;
        // startPlay stops Free from running before Play has been called, and stops it from running
        // a second time afterwards.
        if ( startPlay && !_psMain.IsAlive() ) {
            Free();
            startPlay = false;
        }
    }
}
