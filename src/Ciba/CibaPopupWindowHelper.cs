using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short-lived text popup: the object of the prefab GUI/Popup/&lt;name&gt; (one per kind and scene), its child
/// Text showing the message at a screen point, hidden again after a few seconds (unscaled time).
/// </summary>
public class CibaPopupWindowHelper : MonoBehaviour
{
    public const string PREFAB_DIR = "GUI/Popup/";
    public const float SHOW_SECONDS = 2f;

    // The popup of each kind in the current scene.
    static Dictionary<string, CibaPopupWindowHelper> _popups = new Dictionary<string, CibaPopupWindowHelper>();

    Text _text;
    float _leftTime;

    /// <summary>
    /// The point just outside the rect on the given side (x, y each -1, 0 or 1), moved out by offset: (0,-1) is
    /// below the middle of its bottom edge.
    /// </summary>
    public static Vector2 GetPopupWorldPoint(RectTransform rt, Vector2Int side, float offset)
    {
        Rect r = rt.rect;
        Vector3 local = new Vector3(r.x + (1 + side.x) * r.width * 0.5f, r.y + (1 + side.y) * r.height * 0.5f, 0f);
        Vector3 world = rt.TransformPoint(local);
        return new Vector2(world.x + side.x * offset, world.y + side.y * offset);
    }

    /// <summary>
    /// Shows text at the screen point in the popup of that kind.
    /// </summary>
    public static void Show(string name, string text, Vector2 pos)
    {
        CibaPopupWindowHelper popup;
        if (!_popups.TryGetValue(name, out popup) || popup == null)
        {
            popup = Create<CibaPopupWindowHelper>(PREFAB_DIR + name, name);
            if (popup == null)
            {
                Debug.LogError("CibaPopupWindowHelper: no popup " + PREFAB_DIR + name);
                return;
            }
            _popups[name] = popup;
        }
        popup._Show(text, pos);
    }

    /// <summary>
    /// A copy of the prefab at path, named name, with a T on it (added if the prefab has none); null if there is
    /// no such prefab.
    /// </summary>
    public static T Create<T>(string path, string name) where T : Component
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
            return null;
        GameObject go = Instantiate(prefab);
        go.name = name;
        T c = go.GetComponent<T>();
        if (c == null)
            c = go.AddComponent<T>();
        return c;
    }

    /// <summary>
    /// The Text of parent's child "Text", both made if missing.
    /// </summary>
    public static Text ChildText(Transform parent)
    {
        Transform t = parent.Find("Text");
        if (t == null)
        {
            t = new GameObject("Text").transform;
            t.SetParent(parent);
        }
        Text text = t.GetComponent<Text>();
        if (text == null)
            text = t.gameObject.AddComponent<Text>();
        return text;
    }

    void _Show(string text, Vector2 pos)
    {
        if (_text == null)
            _text = ChildText(transform);
        gameObject.SetActive(true);
        transform.position = new Vector3(pos.x, pos.y, 0f);
        _text.text = text;
        _leftTime = SHOW_SECONDS;
    }

    void Update()
    {
        _leftTime -= Time.unscaledDeltaTime;
        if (_leftTime <= 0f)
            gameObject.SetActive(false);
    }
}
