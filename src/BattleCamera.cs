using UnityEngine;

/// <summary>
/// The battle camera's rest position, set by VSBattleCameraAdjust for the screen's aspect.
/// </summary>
public class BattleCamera : MonoBehaviour
{
    [HideInInspector]
    public Vector3 initPosition;

    public void InitPosition(Vector3 pos)
    {
        initPosition = pos;
        transform.position = pos;
    }
}
