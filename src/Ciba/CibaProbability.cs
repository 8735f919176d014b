/// <summary>
/// One roll out of total; successive Test calls take successive shares of it. With New(100),
/// Test(25) then Test(35) hit 25% and (when the first missed) the next 35%, the rest 40%.
/// </summary>
public class CibaProbability
{
    int m_Roll;
    int m_Tested;

    public static CibaProbability New(int total)
    {
        CibaProbability p = new CibaProbability();
        p.m_Roll = UnityEngine.Random.Range(0, total);
        return p;
    }

    /// <summary>
    /// Whether the roll falls in the next chance points.
    /// </summary>
    public bool Test(int chance)
    {
        bool hit = m_Roll >= m_Tested && m_Roll < m_Tested + chance;
        m_Tested += chance;
        return hit;
    }
}
