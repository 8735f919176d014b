using System.Collections.Generic;

/// <summary>
/// A weighted bag: Get picks one added item with chance proportional to its weight (items stay in the bag).
/// </summary>
public class CibaWeightEvent<T>
{
    List<T> m_Items = new List<T>();
    List<float> m_Weights = new List<float>();
    float m_Total;

    public int Count
    {
        get { return m_Items.Count; }
    }

    public void AddEvent(T item, float weight)
    {
        m_Items.Add(item);
        m_Weights.Add(weight);
        m_Total += weight;
    }

    public void Clear()
    {
        m_Items.Clear();
        m_Weights.Clear();
        m_Total = 0;
    }

    /// <summary>
    /// default(T) when the bag is empty.
    /// </summary>
    public T Get()
    {
        if (m_Items.Count == 0)
        {
            return default(T);
        }
        float r = UnityEngine.Random.value * m_Total;
        int last = m_Items.Count - 1;
        for (int i = 0; i < m_Items.Count; i++)
        {
            if (m_Weights[i] <= 0)
            {
                continue;
            }
            if (r < m_Weights[i])
            {
                return m_Items[i];
            }
            r -= m_Weights[i];
            last = i;
        }
        return m_Items[last];
    }
}
