/*
 * Sets a tk2d camera's zoom, start position and viewport from the screen shape, in edit mode as
 * well as in play. Screens less than twice as tall as wide use the first settings and the full
 * screen. Taller screens use the second settings and a viewport fitted to the safe area.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VSBattleCameraAdjust : MonoBehaviour {
    public float cameraPosY1 = -315f;
    public float pixelsPerMeter1 = 0.4f;

    public float cameraPosY2 = -350f;
    public float pixelsPerMeter2 = 0.35f;

    void Awake () {
        Set(GetComponent<tk2dCamera>());
	}

    public void Set(tk2dCamera camera) {
        Rect safeArea = Screen.safeArea;

        var cameraSettings = camera.CameraSettings;
        // A 1920x1080 screen gives 1.78 and takes this branch; a 2436x1125 screen gives 2.17 and
        // takes the other.
        if ((float)Screen.height / (float)Screen.width < 2.0f) {
            cameraSettings.orthographicPixelsPerMeter = pixelsPerMeter1;
            if (camera.GetComponent<BattleCamera>())
                camera.GetComponent<BattleCamera>().InitPosition(new Vector3(0, cameraPosY1, camera.transform.position.z));
            cameraSettings.rect = new Rect(0, 0, 1, 1);
        }
        else {
            cameraSettings.orthographicPixelsPerMeter = pixelsPerMeter2;
            if (camera.GetComponent<BattleCamera>())
                camera.GetComponent<BattleCamera>().InitPosition(new Vector3(0, cameraPosY2, camera.transform.position.z));

            Rect newArea = new Rect();
            // The safe area in pixels divided by the screen size gives the 0 to 1 viewport rect.
            newArea.x = safeArea.x / Screen.width;
            newArea.y = safeArea.y / Screen.height;
            newArea.width = safeArea.width / Screen.width;
            newArea.height = safeArea.height / Screen.height;
            cameraSettings.rect = newArea;
        }
    }
}
