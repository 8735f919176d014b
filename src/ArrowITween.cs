/*
 * Builds three arrow-light images as children and lights them one after another on a repeating
 * one-second cycle, like a chasing arrow. Awake creates and hides the three copies. Update
 * advances a shared timer with unscaled time, so the cycle keeps running while the game's time
 * scale is paused.
 */
using UnityEngine;
using UnityEngine.UI;

class ArrowITween : MonoBehaviour
{
    public GameObject typeArrowLight1;
    public GameObject typeArrowLight2;
    public GameObject typeArrowLight3;

    Image _imageArrowLight1;
    Image _imageArrowLight2;
    Image _imageArrowLight3;

    float _timer;

    /// <summary>
    /// Each prefab copy is parented here and reset to zero position, rotation and offsets at unit
    /// scale, so it fills this object's rect. It starts hidden until Update switches it on.
    /// </summary>
    void Awake()
    {
        GameObject o1 = Instantiate(typeArrowLight1) as GameObject;
        o1.transform.SetParent(transform);
        _imageArrowLight1 = o1.GetComponent<Image>();
        _imageArrowLight1.GetComponent<RectTransform>().localPosition = Vector3.zero;
        _imageArrowLight1.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
        _imageArrowLight1.GetComponent<RectTransform>().localScale = Vector3.one;
        _imageArrowLight1.GetComponent<RectTransform>().offsetMax = Vector3.zero;
        _imageArrowLight1.GetComponent<RectTransform>().offsetMin = Vector3.zero;
        _imageArrowLight1.enabled = false;

        GameObject o2 = Instantiate(typeArrowLight2) as GameObject;
        o2.transform.SetParent(transform);
        _imageArrowLight2 = o2.GetComponent<Image>();
        _imageArrowLight2.GetComponent<RectTransform>().localPosition = Vector3.zero;
        _imageArrowLight2.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
        _imageArrowLight2.GetComponent<RectTransform>().localScale = Vector3.one;
        _imageArrowLight2.GetComponent<RectTransform>().offsetMax = Vector3.zero;
        _imageArrowLight2.GetComponent<RectTransform>().offsetMin = Vector3.zero;
        _imageArrowLight2.enabled = false;

        GameObject o3 = Instantiate(typeArrowLight3) as GameObject;
        o3.transform.SetParent(transform);
        _imageArrowLight3 = o3.GetComponent<Image>();
        _imageArrowLight3.GetComponent<RectTransform>().localPosition = Vector3.zero;
        _imageArrowLight3.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;
        _imageArrowLight3.GetComponent<RectTransform>().localScale = Vector3.one;
        _imageArrowLight3.GetComponent<RectTransform>().offsetMax = Vector3.zero;
        _imageArrowLight3.GetComponent<RectTransform>().offsetMin = Vector3.zero;
        _imageArrowLight3.enabled = false;

    }

    void OnEnable()
    {
    }

    private void Update()
    {
        // A frame longer than half a second, such as after a stall, is skipped so the cycle does
        // not jump forward.
        if (Time.unscaledDeltaTime > 0.5f)
            return;

        float tick = 1.0f;
        // The timer wraps within [0, 1). Because tick is a float, tick * 1 / 4 gives 0.25 and not
        // 0. At 0.3 only light 1 is on, at 0.6 lights 1 and 2 are on, at 0.8 all three are on.
        // After the wrap back to 0 all three go dark again.
        _timer = Mathf.Repeat(_timer + Time.unscaledDeltaTime, tick);
        _imageArrowLight1.enabled = _timer > tick * 1 / 4;
        _imageArrowLight2.enabled = _timer > tick * 2 / 4;
        _imageArrowLight3.enabled = _timer > tick * 3 / 4;
    }
}
