/*
 * Slides a menu between a collapsed and an expanded height by tweening a 0–1 progress value, and
 * collapses it when a touch begins outside any UI element. Switch goes through Max or Min, each
 * starting an iTween ValueTo. That tween reports every step to _OnUpdate, which maps progress to
 * anchoredPosition.y, and ends in _OnComplete. _OnComplete resizes an attached ListView and
 * re-enables the menu button. isMax holds the direction of the last tween and value holds the
 * current progress, so a reversal partway through starts from where the menu already is.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MenuResizer : MonoBehaviour
{

	public float moveY = 850;

	float value;
	float duration = 0.3f;
	bool isMax;

	public float minY;
	public float maxY;

    public GameObject menuButton;

    // Use this for initialization
    void Start ()
	{
		// Places the menu at its collapsed position, y = 0, before any tween runs.
		_OnUpdate(0);
	}

	public void Switch()
	{
		if (isMax)
		{
            menuButton.GetComponent<Button>().enabled = false;
            Min ();
		}
		else
		{
            menuButton.GetComponent<Button>().enabled = false;
            Max ();
		}
    }

	public void Min ()
    {
        if (value < 0.0001f) return;
        if (!isMax) return;

        VSAudioPlayer.PlayOneShot(VSAudio.UIMenuSwitch, 1f);

        isMax = false;
        // Time scales with the distance left: with duration 0.3 and value 0.5 the collapse takes
        // 0.15 s, so a half-open menu moves at the same speed as a full one. ignoretimescale keeps
        // it moving while the game is paused.
        var time = duration * value;
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", value, "to", 0f, "time", time,
            "ignoretimescale", true, "onupdate", "_OnUpdate", "oncomplete", "_OnComplete"));
    }
    void Max ()
    {
        if (value > 0.9999f) return;
        if (isMax) return;

        isMax = true;
        var time = duration * (1 - value);
        VSAudioPlayer.PlayOneShot(VSAudio.UIMenuSwitch, 1f);
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", value, "to", 1f, "time", time,
                                               "ignoretimescale", true, "onupdate", "_OnUpdate", "oncomplete", "_OnComplete"));
        menuButton.GetComponent<Button>().enabled = true;
    }

    public void MoveUp()
    {
        iTween.MoveTo(gameObject, 
            new Vector3(transform.position.x, transform.position.y + moveY, transform.position.z), 0.5f);
    }

    IEnumerator MoveDown()
    {
        yield return new WaitForSecondsRealtime(.45f);
        iTween.MoveTo(gameObject,
            new Vector3(transform.position.x, transform.position.y - moveY, transform.position.z), 0.5f);
        menuButton.GetComponent<Button>().enabled = true;

    }

    void _OnUpdate(float v)
	{
		value = v;
		// Progress 0 maps to y = 0 and progress 1 to y = moveY; with the default 850, a value of
		// 0.5 gives y = 425.
		var pos = Mathf.Lerp(0, moveY, value);
		GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x, pos);
	}

	void _OnComplete()
	{
		if (GetComponent<ListView>())
		{
			GetComponent<ListView>().ResizeContent();
		}
        menuButton.GetComponent<Button>().enabled = true;
	}

	bool _IsPointerPressed() {
		Vector2 pos = new Vector2 ();
        bool p = false;

        if (Input.touches.Length > 0)
        {
            for (var i = 0; i < Input.touches.Length; i++)
            {
                var touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began)
                {
                    pos = Input.GetTouch(i).position;
                    p = true;
                    break;
                }
            }
        }
        if (!p) return false;
		PointerEventData PointerData = new PointerEventData(EventSystem.current);
		PointerData.position = pos;
		List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(PointerData, results);
		foreach (RaycastResult result in results)
		{
			// Layer 5 is Unity's built-in UI layer, so a touch that hits any UI element is left to
			// that UI and does not collapse the menu.
			if (result.gameObject.layer == 5)
			{
				return false;
			}
		}
		return true;
	}

	// Update is called once per frame
	void Update ()
	{
        if (_IsPointerPressed())
        {
            Min();
        }
	}
}
