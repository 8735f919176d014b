/*
 * Lane-select button in the HUD's radio group. A 0–1 tween value fades the mask in and blends the
 * number text from grey to the HUD's activeColor. The button reports its wayId as the active way
 * when chosen.
 */
using UnityEngine;
using UnityEngine.UI;

class BattleVSWayButton : MonoBehaviour
{
    public Image imageMask;
    public Text textNumber;

    float value;

    int wayId = -1;
    bool wayActive;

    public void Init(int id)
    {
        wayId = id;
        value = 0;
        wayActive = false;
        // The mask starts fully transparent and the number starts grey, which is the unselected
        // look.
        imageMask.color = VSUtils.Alpha(imageMask.color, 0);
        textNumber.color = Color.grey;
    }

    public void SetWayActive()
    {
        wayActive = true;
        BattleVSUI.instance.activeWay = wayId;
        iTween.ValueTo(gameObject, iTween.Hash("from", value, "to", 1f, "time", 0.15f, "onupdate", "_OnUpdate"));
    }

    public void SetWayUnactive()
    {
        wayActive = false;
        iTween.ValueTo(gameObject, iTween.Hash("from", value, "to", 0f, "time", 0.15f, "onupdate", "_OnUpdate"));
    }

    void _OnUpdate(float v)
    {
        value = v;
        // The alpha passed is v / 0.7. A value of 0.35 gives 0.5, and 0.7 already gives 1.
        imageMask.color = VSUtils.Alpha(imageMask.color, v / 0.7f);
        textNumber.color = Color.Lerp(Color.grey, BattleVSUI.instance.activeColor, value);
    }

    public void OnClick()
    {
        // The other lanes are cleared before this one activates.
        BattleVSUI.instance.SetOtherWayUnactive(wayId);
        SetWayActive();
    }

    void Update()
    {
        
    }
}
