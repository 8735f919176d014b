/*
 * Applies the main adjuster's settings to this object's tk2d camera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VSBattleCameraAdjustFollower : MonoBehaviour {
    public VSBattleCameraAdjust main;

    void Awake () {
        main.Set(GetComponent<tk2dCamera>());
    }
}
