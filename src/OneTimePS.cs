/*
 * Gives a particle system a new start colour, optionally tinted toward white, while keeping the
 * start alpha it already had.
 */
using UnityEngine;

[RequireComponent( typeof( ParticleSystem ) )]
public class OneTimePS : MonoBehaviour {
    public float whiteLerpWhenUseFactionColor = 0.0f;
    [HideInInspector]
    public ParticleSystem ps;

    void Awake() {
        ps = GetComponent<ParticleSystem>();
    }

    public void SetColor( Color color ) {
        var main = ps.main;
        var rgba = main.startColor;
        if(whiteLerpWhenUseFactionColor > 0) {
            // Example: red with a lerp of 0.5 becomes (1, 0.5, 0.5) at the original alpha.
            rgba.color = VSUtils.Alpha( Color.Lerp(color, Color.white, whiteLerpWhenUseFactionColor), rgba.color.a );
        } else {
            rgba.color = VSUtils.Alpha( color, rgba.color.a );
        }
        // main and rgba are struct copies, so the edited gradient has to be assigned back.
        main.startColor = rgba;
    }
}
