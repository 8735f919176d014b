/*
 * Plays the particle system and ignores the colour it is given.
 */
using UnityEngine;

public class PSOneTimeEffect : Effect {
    void Awake() {
    }

    public override void Play( Color color ) {
        GetComponent<ParticleSystem>().Play();
    }
}
