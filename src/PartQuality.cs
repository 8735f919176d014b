using UnityEngine;

/// <summary>
/// Part quality 0..4 (white, green, blue, purple, orange): its colour and the random rolls of the
/// part sources.
/// </summary>
public static class PartQuality
{
    public const int Count = 5;

    public static Color[] color =
    {
        new Color(0.85f, 0.85f, 0.85f, 1f),
        new Color(0.35f, 0.85f, 0.35f, 1f),
        new Color(0.3f, 0.6f, 1f, 1f),
        new Color(0.75f, 0.4f, 1f, 1f),
        new Color(1f, 0.6f, 0.15f, 1f),
    };

    public static Color GetColor(int quality)
    {
        return color[Mathf.Clamp(quality, 0, Count - 1)];
    }

    static int _Roll(float[] weights)
    {
        return CibaRandom.Choose(weights);
    }

    /// <summary>
    /// Ordinary drop: mostly green and blue.
    /// </summary>
    public static int Random()
    {
        return _Roll(new float[] { 0f, 50f, 35f, 12f, 3f });
    }

    /// <summary>
    /// Chest and shop drops: purple or better.
    /// </summary>
    public static int RandomHighQuality()
    {
        return _Roll(new float[] { 0f, 0f, 0f, 80f, 20f });
    }

    /// <summary>
    /// Low magic find: mostly white and green.
    /// </summary>
    public static int RandomLowMF()
    {
        return _Roll(new float[] { 40f, 40f, 15f, 5f, 0f });
    }
}
