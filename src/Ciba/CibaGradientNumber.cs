/// <summary>
/// A displayed number that runs toward its target: it covers the distance to a new target in
/// about time seconds, but never slower than minSpeed units a second.
/// </summary>
public class CibaGradientNumber
{
    double m_Value;
    double m_Target;
    double m_Speed;
    float m_MinSpeed;
    float m_Time;

    public CibaGradientNumber(double start, float minSpeed, float time)
    {
        m_Value = start;
        m_Target = start;
        m_MinSpeed = minSpeed;
        m_Time = time;
    }

    /// <summary>
    /// Jumps straight to v.
    /// </summary>
    public void Init(double v)
    {
        m_Value = v;
        m_Target = v;
        m_Speed = 0;
    }

    public void Set(double target)
    {
        if (target == m_Target)
        {
            return;
        }
        m_Target = target;
        double diff = m_Target - m_Value;
        if (diff < 0)
        {
            diff = -diff;
        }
        m_Speed = m_Time > 0 ? diff / m_Time : diff;
        if (m_Speed < m_MinSpeed)
        {
            m_Speed = m_MinSpeed;
        }
    }

    public float Get()
    {
        return (float)m_Value;
    }

    public void Update(float dt)
    {
        double step = m_Speed * dt;
        if (m_Value < m_Target)
        {
            m_Value = m_Value + step >= m_Target ? m_Target : m_Value + step;
        }
        else if (m_Value > m_Target)
        {
            m_Value = m_Value - step <= m_Target ? m_Target : m_Value - step;
        }
    }
}
