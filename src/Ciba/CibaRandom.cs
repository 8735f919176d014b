using System;
using UnityEngine;

/// <summary>
/// Random helpers on UnityEngine.Random.
/// </summary>
public static class CibaRandom
{
    /// <summary>
    /// A float in [min, max].
    /// </summary>
    public static float Range(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// An int in [min, max).
    /// </summary>
    public static int Range(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// 0 .. n-1 in random order.
    /// </summary>
    public static int[] CreateDisorderNumberArray(int n)
    {
        int[] array = new int[n];
        for (int i = 0; i < n; i++)
        {
            array[i] = i;
        }
        ArrayDisorder(array);
        return array;
    }

    /// <summary>
    /// Shuffles the array in place (Fisher-Yates).
    /// </summary>
    public static void ArrayDisorder<T>(T[] array)
    {
        for (int i = array.Length - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T t = array[i];
            array[i] = array[j];
            array[j] = t;
        }
    }

    /// <summary>
    /// A normally distributed value (Box-Muller).
    /// </summary>
    public static float GaussianDistribution(float mean, float sigma)
    {
        float u1 = 1f - UnityEngine.Random.value;
        if (u1 <= 0f)
        {
            u1 = float.Epsilon;
        }
        float u2 = UnityEngine.Random.value;
        float n = Mathf.Sqrt(-2f * Mathf.Log(u1)) * Mathf.Cos(2f * Mathf.PI * u2);
        return mean + sigma * n;
    }

    /// <summary>
    /// An index picked with chance proportional to its weight; a weight of 0 is never picked.
    /// -1 when no weight is positive.
    /// </summary>
    public static int Choose(float[] weights)
    {
        float total = 0;
        int last = -1;
        for (int i = 0; i < weights.Length; i++)
        {
            if (weights[i] > 0)
            {
                total += weights[i];
                last = i;
            }
        }
        float r = UnityEngine.Random.value * total;
        for (int i = 0; i < weights.Length; i++)
        {
            if (weights[i] <= 0)
            {
                continue;
            }
            if (r < weights[i])
            {
                return i;
            }
            r -= weights[i];
        }
        return last;
    }

    /// <summary>
    /// Runs actions[index].
    /// </summary>
    public static void ChooseAction(int index, params Action[] actions)
    {
        actions[index]();
    }
}
