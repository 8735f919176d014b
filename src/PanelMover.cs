/*
 * Slides a panel up from just below its parent's bottom edge by tweening a 0–1 progress into its
 * RectTransform offsets. Show raises it, optionally after a delay, and Hide lowers it and returns
 * the tween time so callers can wait for it to finish.
 */
using UnityEngine;

public class PanelMover : MonoBehaviour
{
	float orignMinY;
	float dstMinY;
	float duration = 0.15f;
	float height;
    float value;

    // Use this for initialization
    void Start () {
		orignMinY = GetComponent<RectTransform>().offsetMin.y;
		height = GetComponent<RectTransform>().rect.height;
		// Puts the bottom edge one unit below the panel's own height, so a height of 100 gives
		// offsetMin.y = -101, with a target of 8. The top edge is kept height - 8 above the bottom
		// throughout the tween.
		orignMinY = -height - 1;
		dstMinY = 8;
		GetComponent<RectTransform>().offsetMax = new Vector2(GetComponent<RectTransform>().offsetMax.x, orignMinY + height - 8);
		GetComponent<RectTransform>().offsetMin = new Vector2(GetComponent<RectTransform>().offsetMin.x, orignMinY);
        value = 0;
	}

    void _OnUpdate(float v)
    {
        value = v;
		var offsetMin = Mathf.Lerp(orignMinY, dstMinY, value);
		GetComponent<RectTransform>().offsetMin = new Vector2(GetComponent<RectTransform>().offsetMin.x, offsetMin);
		GetComponent<RectTransform>().offsetMax = new Vector2(GetComponent<RectTransform>().offsetMax.x, offsetMin + height - 8);
    }

    public void Show(float delay = 0)
    {
        if (value > 0.999f) return;
        if (delay > 0)
        {
            // _Show skips the near-full check and tweens from whatever progress the panel has when
            // the delay ends.
            Invoke("_Show", delay);
            return;
        }
        var time = duration * (1 - value);

        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", value, "to", 1f, "time", time, "onupdate", "_OnUpdate"));
    }

    public void _Show()
    {
        var time = duration * (1 - value);

        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", value, "to", 1f, "time", time, "onupdate", "_OnUpdate"));
    }

    public float Hide()
    {
        if (value < 0.001f) return 0;
        var time = duration * value;
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", value, "to", 0f, "time", time, "onupdate", "_OnUpdate"));
        return time;
    }
}
