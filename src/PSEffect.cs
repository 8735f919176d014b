/*
 * Plays the particle system with its start colour replaced by the given colour, keeping the
 * original start alpha; it never frees itself.
 */
using UnityEngine;

public class PSEffect : Effect {
    void Awake() {
    }

    public override void Play( Color color ) {
        var main = GetComponent<ParticleSystem>().main;
        var rgba = main.startColor;
        rgba.color = VSUtils.Alpha( color, rgba.color.a );
        main.startColor = rgba;
        GetComponent<ParticleSystem>().Play();
    }
}
