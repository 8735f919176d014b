/*
 * Plays a sprite frame animation. Start sets up an Anim with the sprites, duration and
 * transparency ramp, and can start it at once. Update lets the Anim draw on the SpriteRenderer
 * each frame, and the public methods pass play and stop requests to it.
 */
using UnityEngine;

public class AnimCtrl : MonoBehaviour {
	public float intervalTime;

    public bool autoPlay;
    public string animName = string.Empty;
	public float durationTime = 0.5f;

    public Sprite[] sprites;
    public TransparentRamp transparentRamp;
    Anim anim = new Anim();

    SpriteRenderer m_Renderer;


	// Use this for initialization
	void Start () {

        anim.Init(sprites, durationTime, transparentRamp);

        m_Renderer = GetComponent<SpriteRenderer>();
        // A renderer is added when none exists, so Update has one to hand to the Anim.
        if (m_Renderer == null)
        {
            m_Renderer = gameObject.AddComponent<SpriteRenderer>();
        }

		if(autoPlay)
        {
            anim.Play(0, false);
		}
	}

	// Update is called once per frame
	void Update () {
        anim.OnUpdate(m_Renderer);
	}

    public void PlayAnim(int loopTimes = 0)
    {
        anim.Play(loopTimes, false);
    }

    public void StopAnim()
    {
        anim.Stop();
    }

    public bool IsPlay()
    {
        return anim.isPlay;
    }
}
