/*
 * Keeps one ticker made from its prefab on the first message. _Add appends a line with its own
 * countdown and trims to MAX_LINES, Update drops lines whose scaled time ran out, and _Refresh
 * redraws the joined text, hiding the ticker when empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle message ticker (prefab GUI/Popup/CibaMsgScroll, one per scene): the newest messages, one a line
/// in its child Text, each leaving after a few seconds.
/// </summary>
public class CibaMsgScrollManager : MonoBehaviour
{
    public const string PREFAB = "GUI/Popup/CibaMsgScroll";
    public const int MAX_LINES = 4;
    public const float SHOW_SECONDS = 4f;

    static CibaMsgScrollManager _instance;

    Text _text;
    /// <summary>
    /// Parallel to _lines: index i holds the seconds left for line i.
    /// </summary>
    List<string> _lines = new List<string>();
    List<float> _leftTimes = new List<float>();

    public static void ShowMsg(string text)
    {
        if (_instance == null)
        {
            _instance = CibaPopupWindowHelper.Create<CibaMsgScrollManager>(PREFAB, "CibaMsgScroll");
            if (_instance == null)
            {
                Debug.LogError("CibaMsgScrollManager: no prefab " + PREFAB);
                return;
            }
        }
        _instance._Add(text);
    }

    /// <summary>
    /// The current scene's text of the key.
    /// </summary>
    public static void ShowSceneMsgWithKey(string key)
    {
        ShowMsg(CibaLocalization.GetScene(key));
    }

    void _Add(string text)
    {
        if (_text == null)
            _text = CibaPopupWindowHelper.ChildText(transform);
        _lines.Add(text);
        _leftTimes.Add(SHOW_SECONDS);
        // A fifth message drops the oldest line and its time together, keeping both lists aligned.
        if (_lines.Count > MAX_LINES)
        {
            _lines.RemoveAt(0);
            _leftTimes.RemoveAt(0);
        }
        _Refresh();
    }

    void Update()
    {
        bool changed = false;
        // Walks backward so RemoveAt does not shift lines not yet visited.
        for (int i = _lines.Count - 1; i >= 0; i--)
        {
            _leftTimes[i] -= Time.deltaTime;
            if (_leftTimes[i] <= 0f)
            {
                _lines.RemoveAt(i);
                _leftTimes.RemoveAt(i);
                changed = true;
            }
        }
        if (changed)
            _Refresh();
    }

    void _Refresh()
    {
        _text.text = string.Join("\n", _lines);
        // While hidden, Update does not run, and the next _Add shows the ticker again.
        gameObject.SetActive(_lines.Count > 0);
    }

    void OnDestroy()
    {
        // Clearing the static lets the next ShowMsg make a new ticker.
        if (_instance == this)
            _instance = null;
    }
}
