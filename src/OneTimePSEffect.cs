/*
 * Starts its particle system as a non-looping burst, optionally recoloured, and frees the effect
 * on the first frame the system reports it has stopped.
 */
using UnityEngine;

public class OneTimePSEffect : Effect {
    private bool startPlay;
    public bool useTeamColor = true;

    void Awake() {
    }

    public override void Play( Color color ) {
        ParticleSystem.MainModule main = GetComponent<ParticleSystem>().main;
        if(useTeamColor) {
            var rgba = GetComponent<ParticleSystem>().main.startColor;
            rgba.color = VSUtils.Alpha( color, rgba.color.a );
            main.startColor = rgba;
        }
        
        // Turning looping off lets the system reach the stopped state that Update waits for.
        main.loop = false;
        GetComponent<ParticleSystem>().Play();
        startPlay = true;
    }

    void Update() {
        if ( startPlay && GetComponent<ParticleSystem>().isStopped ) {
            Free();
            startPlay = false;
        }
    }
}
