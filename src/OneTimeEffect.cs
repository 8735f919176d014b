/*
 * Plays its sprite animation once on Start and destroys its own GameObject on the first Update
 * after the animation reports it is no longer playing.
 */
using UnityEngine;

public class OneTimeEffect : MonoBehaviour {
    public Sprite[] sprites;
    public float durationTime = 0.5f;
    public TransparentRamp transparentRamp;
    Anim anim = new Anim();
    SpriteRenderer m_Renderer;

    void Start() {
        anim.Init( sprites, durationTime, transparentRamp );
        m_Renderer = GetComponent<SpriteRenderer>();
        anim.Play( 1, false, 0f );
    }

    void Update() {
        anim.OnUpdate(m_Renderer);
        if ( !anim.isPlay ) {
            Object.Destroy( gameObject );
        }
    }
}
