using UnityEngine;

/// <summary>
/// Sprite-frame animation: one pass shows every sprite evenly over duration seconds; the ramp fades
/// the renderer's alpha over each pass. Driven by OnUpdate once a frame (Time.deltaTime).
/// </summary>
public class Anim
{
    Sprite[] m_Sprites;
    float m_Duration;
    TransparentRamp m_Ramp;
    int m_LoopTimes;
    bool m_Reverse;
    float m_Time;

    public bool isPlay { get; private set; }

    public void Init(Sprite[] sprites, float duration, TransparentRamp ramp)
    {
        m_Sprites = sprites;
        m_Duration = duration;
        m_Ramp = ramp;
    }

    /// <summary>
    /// Plays loopTimes passes (0 = loop until Stop), backwards when reverse, starting startTime seconds in.
    /// </summary>
    public void Play(int loopTimes, bool reverse, float startTime = 0f)
    {
        m_LoopTimes = loopTimes;
        m_Reverse = reverse;
        m_Time = startTime;
        isPlay = true;
    }

    public void Stop()
    {
        isPlay = false;
    }

    public void OnUpdate(SpriteRenderer r)
    {
        if (!isPlay)
        {
            return;
        }
        m_Time += Time.deltaTime;

        float pass = m_Duration > 0 ? m_Time / m_Duration : float.MaxValue;
        float t;
        if (m_LoopTimes > 0 && pass >= m_LoopTimes)
        {
            isPlay = false;
            t = 1f;
        }
        else
        {
            t = pass - Mathf.Floor(pass);
        }

        if (m_Sprites != null && m_Sprites.Length > 0)
        {
            int frame = Mathf.Min((int)(t * m_Sprites.Length), m_Sprites.Length - 1);
            if (m_Reverse)
            {
                frame = m_Sprites.Length - 1 - frame;
            }
            r.sprite = m_Sprites[frame];
        }

        if (m_Ramp != TransparentRamp.None)
        {
            Color c = r.color;
            switch (m_Ramp)
            {
                case TransparentRamp.BecomeOpaque:
                    c.a = t;
                    break;
                case TransparentRamp.BecomeTransparent:
                    c.a = 1f - t;
                    break;
                case TransparentRamp.BecomeTransparentHalf:
                    c.a = 1f - 0.5f * t;
                    break;
            }
            r.color = c;
        }
    }
}
