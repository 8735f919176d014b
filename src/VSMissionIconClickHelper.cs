/*
 * Passes pointer presses and releases on this object to the VSMissionIcon on its child named
 * MissionIcon, so both taps count as taps on the icon. That child must exist at Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class VSMissionIconClickHelper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    VSMissionIcon _missionIcon;

    void Awake()
    {
        _missionIcon = transform.Find("MissionIcon").GetComponent<VSMissionIcon>();
    }
    public void OnPointerDown(PointerEventData data)
    {
        _missionIcon.OnPointerDown(data);
    }

    public void OnPointerUp(PointerEventData data)
    {
        _missionIcon.OnPointerUp(data);
    }
}
