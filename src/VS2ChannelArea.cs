using UnityEngine;

/// <summary>
/// Drop zone of one lane (a layer-28 collider) shown while a custom unit is dragged. Highlight
/// brightens its sprites.
/// </summary>
public class VS2ChannelArea : MonoBehaviour
{
    public int channelIdx;
    public float normalAlpha = 0.25f;
    public float highlightAlpha = 0.6f;

    public void Highlight(bool on)
    {
        foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>())
        {
            sr.color = VSUtils.Alpha(sr.color, on ? highlightAlpha : normalAlpha);
        }
    }
}
