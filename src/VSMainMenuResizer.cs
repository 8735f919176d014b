/*
 * Expands and collapses a menu panel with an iTween value tween. A progress value from 0 to 1 sets
 * the panel width, between 525 and 700 measured from its right edge, and turns the indicator from
 * 0° to 180°. Switch toggles between the two; Min and Max ignore calls already at or heading to
 * their end, and scale the tween time by the distance left.
 */
using UnityEngine;

using UnityEngine.UI;
using CibaTween;

public class VSMainMenuResizer : MonoBehaviour
{

    public Image indicator;
    private float minX;
    private float maxX;
    private float value;
    private bool isMax;
    /// <summary>
    /// Full 0→1 tween time in seconds; partial moves use a share of it.
    /// </summary>
    private float duration = 0.15f;

    // Use this for initialization
    void Start()
    {
        minX = 525f;
        maxX = 700f;
        value = 0;
        // Starts collapsed: the left edge is 525 units left of the right edge.
        GetComponent<RectTransform>().offsetMin = new Vector2(GetComponent<RectTransform>().offsetMax.x - minX, GetComponent<RectTransform>().offsetMin.y);
    }

    public void Switch()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIMenuSwitch);
        if (isMax)
        {
            Min();
        }
        else
        {
            Max();
        }
    }

    public void Min()
    {
        if (value < 1E-3f)
        {
            return;
        }
        // Ignores a second Min while already collapsing or collapsed.
        if (!isMax)
        {
            return;
        }
        isMax = false;
        // The time is proportional to the distance left: at value 0.4 collapsing takes 0.15 × 0.4
        // = 0.06 s.
        float time = duration * value;
        // Stops a reverse tween still running so two tweens never drive value at once.
        iTween.Stop(this.gameObject);
        // The tween ignores time scale, so it still runs while the game is paused; each step calls
        // _OnUpdate by name.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", value, "to", 0f, "time", time, "ignoretimescale", true, "onupdate", "_OnUpdate", "oncomplete", "_OnComplete"));
    }

    public void Max()
    {
        if (value > 0.999f)
        {
            return;
        }
        if (isMax)
        {
            return;
        }
        isMax = true;
        // Expanding from 0.4 takes 0.15 × 0.6 = 0.09 s.
        float t = duration * (1f - value);
        iTween.Stop(this.gameObject);
        iTween.ValueTo(this.gameObject, iTween.Hash("from", value, "to", 1f, "time", t, "ignoretimescale", true, "onupdate", "_OnUpdate", "oncomplete", "_OnComplete"));
    }


    void _OnUpdate(float v)
    {
        value = v;

        // Progress 0.5 gives an offset of 612.5, so the panel is 612.5 wide and the indicator sits
        // at 90°.
        float offset = Mathf.Lerp(minX, maxX, value);
        GetComponent<RectTransform>().offsetMin = new Vector2(GetComponent<RectTransform>().offsetMax.x - offset, GetComponent<RectTransform>().offsetMin.y);

        float angel = Mathf.Lerp(0f, 180f, value);
        indicator.transform.eulerAngles = new Vector3(0, 0, angel);
    }

    void _OnComplete()
    {
    }
}
