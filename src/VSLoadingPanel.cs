using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading screen for a scene change. Load starts the scene load and shows the panel until the
/// scene switches in; Show puts the panel over a load that is already running. The panel object is
/// kept across the scene change and removes itself once the load is done.
/// </summary>
public class VSLoadingPanel : MonoBehaviour
{
    public Image imageProgressBar;
    public Text textProgress;

    static VSLoadingPanel instance;

    AsyncOperation _async;

    /// <summary>
    /// The last step of a scene change: callers do nothing after it.
    /// </summary>
    public static void Load(string scene)
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UILoading);
        Show(SceneManager.LoadSceneAsync(scene));
    }

    public static void Show(AsyncOperation op)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("VSLoadingPanel");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<VSLoadingPanel>();
        }
        instance._async = op;
        instance._SetProgress(0f);
        instance.StopAllCoroutines();
        instance.StartCoroutine(instance._Wait());
    }

    IEnumerator _Wait()
    {
        // Progress stops at 0.9 until the scene may switch in.
        while (_async.progress < 0.9f)
        {
            _SetProgress(_async.progress / 0.9f);
            yield return null;
        }
        _SetProgress(1f);
        yield return _async;
        Destroy(gameObject);
    }

    void _SetProgress(float f)
    {
        if (f > 1f) f = 1f;
        if (imageProgressBar != null)
        {
            imageProgressBar.fillAmount = f;
        }
        if (textProgress != null)
        {
            textProgress.text = (f * 100f).ToString("f0") + "%";
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
