/*
 * A singleton popup that fills itself from a source through the MainPanel broadcast and moves to a
 * screen point clamped inside its parent. It closes on a later touch that lands outside every
 * clickable object. Awake registers the instance and hides it, so the static entry points work
 * only after this object has woken. After each Show, a 0.25 s unscaled tween keeps closing
 * disabled until it completes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

[RequireComponent(typeof(VSGenericInfo_MainPanel))]
class VSGenericInfo_PopupWindow : VSGenericInfo_Clickable
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one used.
    /// </summary>
    static VSGenericInfo_PopupWindow inst;

    float value;
    bool inShown;
    bool enableClose;

    public static void ShowGenericInfo(VSGenericSource source)
    {
        // Anchors the popup at the source's own RectTransform position rather than at a click
        // point.
        inst.Show(source, ((RectTransform)source.GetComponent<RectTransform>().transform).position);
    }

    public static void ShowGenericInfo(VSGenericSource source, Vector2 clickPosition)
    {
        inst.Show(source, clickPosition);
    }

    public static void HideTech()
    {
        inst.Hide();
    }

    public static bool isInShown
    {
        get { return inst.inShown; }
    }

    void Awake()
    {
        inst = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true only when a touch began this frame and no UI raycast hit under the first such
    /// touch carries VSGenericInfo_Clickable. Mouse input is not checked.
    /// </summary>
    bool _IsPointerTouchButNotOnButton()
    {
        Vector2 pos = new Vector2();
        bool touched = false;
        if (Input.touches.Length > 0)
        {
            for (int i = 0; i < Input.touches.Length; ++i)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    pos = Input.GetTouch(i).position;
                    touched = true;
                    break;
                }
            }
        }

        if (!touched)
            return false;

        var ped = new PointerEventData(EventSystem.current);
        ped.position = pos;
        var hitSelf = false;
        var raycastResultsList = new List<RaycastResult>();
        EventSystem.current.RaycastAll(ped, raycastResultsList);
        foreach (var report in raycastResultsList)
        {
            if (report.gameObject.GetComponent<VSGenericInfo_Clickable>())
                hitSelf = true;
        }

        return !hitSelf;
    }

    void Update()
    {
        if (inShown && enableClose && _IsPointerTouchButNotOnButton())
        {
            Hide();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        inShown = false;
        enableClose = false;
        value = 0;
    }

    void _ClampToWindow()
    {
        RectTransform rt = GetComponent<RectTransform>();
        Vector3 pos = rt.localPosition;

        // Gives the range of local positions that keep this rect inside the parent. For example,
        // parent min x of -400 and own min x of -100 allow x down to -300.
        Vector3 minPosition = (Vector3)transform.parent.GetComponent<RectTransform>().rect.min - (Vector3)rt.rect.min;
        Vector3 maxPosition = (Vector3)transform.parent.GetComponent<RectTransform>().rect.max - (Vector3)rt.rect.max;

        pos.x = Mathf.Clamp(rt.localPosition.x, minPosition.x, maxPosition.x);
        pos.y = Mathf.Clamp(rt.localPosition.y, minPosition.y, maxPosition.y);

        rt.localPosition = pos;
    }

    public void Show(VSGenericSource source, Vector2 position)
    {
        gameObject.SetActive(true);
        inShown = true;

        GetComponent<VSGenericInfo_MainPanel>().Show(source);

        Vector2 localPosition;
        // A null camera treats the point as screen space, as for an overlay canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            transform.parent.GetComponent<RectTransform>(),
            position,
            null,
            out localPosition);

        RectTransform parentRect = transform.parent.GetComponent<RectTransform>();
        RectTransform myRect = GetComponent<RectTransform>();
        myRect.localPosition = localPosition;

        // Clamping comes after positioning, so a point near an edge still shows the whole window.
        _ClampToWindow();

        // Stop cancels any tween left from an earlier Show, whose completion would otherwise
        // re-enable closing too soon.
        enableClose = false;

        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f, "to", 1f, "time", 0.25f,
            "ignoretimescale", true,
            "onupdate", "_OnUpdate",
            "oncomplete", "_EnableClose"));
    }

    /// <summary>
    /// Empty receiver for the tween's onupdate callback. Only oncomplete has an effect.
    /// </summary>
    void _OnUpdate(float v)
    {
    }

    void _EnableClose()
    {
        enableClose = true;
    }
}
