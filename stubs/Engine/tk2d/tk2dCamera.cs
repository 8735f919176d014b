// Stand-in for 2D Toolkit's tk2dCamera and tk2dCameraSettings: settings as state; Instance is the first live
// tk2dCamera (a placeholder one, with its Camera, is made on request when the scene holds none, as every scene
// has one).
using UnityEngine;

public class tk2dCameraSettings
{
    public float orthographicSize = 10.0f;
    public float orthographicPixelsPerMeter = 100;
    public Rect rect = new Rect(0, 0, 1, 1);
}

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
    private static tk2dCamera inst;

    [SerializeField] private tk2dCameraSettings cameraSettings = new tk2dCameraSettings();

    public static tk2dCamera Instance
    {
        get
        {
            if (inst == null)
            {
                var all = FindObjectsOfType<tk2dCamera>();
                inst = all.Length > 0 ? all[0] : null;
            }
            if (inst == null)
            {
                // A placeholder: it hands out the components asked of the scene's camera.
                var go = EngineLoop.CreatePlaceholder("tk2dCamera");
                inst = go.AddComponent<tk2dCamera>();
            }
            return inst;
        }
    }

    public tk2dCameraSettings CameraSettings
    {
        get { return cameraSettings ?? (cameraSettings = new tk2dCameraSettings()); }
    }

    public Camera ScreenCamera
    {
        get
        {
            var cam = GetComponent<Camera>();
            return cam != null ? cam : gameObject.AddComponent<Camera>();
        }
    }

    private void Awake()
    {
        if (inst == null) inst = this;
    }

    private void OnDestroy()
    {
        if (inst == this) inst = null;
    }
}
