/*
 * Plays a chest's sprite frames once over durationTime, then holds the last frame. Init picks the
 * normal or the battle-pass frame set and starts playback. Enabling resets the timer, and
 * disabling stops playback, so Init is needed again after the object is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSChestAnim : MonoBehaviour
{
    public Sprite[] sprites_Normal;//普通宝箱动画播放的Sprite
    public Sprite[] sprites_BpChest;//战令宝箱Sprite
    private Sprite[] sprites;
    public float durationTime = 2;
    public float m_Timer = 0;
    private Image image;
    private bool _play;
    private void Update()
    {
        if (_play)
        {
            m_Timer += Time.unscaledDeltaTime;
            if (m_Timer > durationTime)
            {
                image.sprite = sprites[sprites.Length - 1];
            }
            else
            {
                // The frame index is the length times the elapsed fraction. With 10 frames, a
                // duration of 2 and a timer of 0.5, frame 2 shows. The clamp covers a timer
                // exactly equal to the duration.
                int temp = (int)((float)sprites.Length * m_Timer / durationTime);
                if (temp >= sprites.Length)
                    temp = sprites.Length - 1;

                image.sprite = sprites[temp];
            }
        }
    }

    public void Init(bool normalChest)
    {
        if (normalChest)
        {
            sprites = sprites_Normal;
        }
        else
        {
            sprites = sprites_BpChest;
        }
        _play = true;
    }

    private void OnDisable()
    {
        _play = false;
    }

    void OnEnable()
    {
        m_Timer = 0;
    }

    private void Awake()
    {
        image = GetComponent<Image>();
    }
}
