using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows modal dialogs by name, one above the other, and leaves the top one with an exit code.
/// A dialog is the scene object of that name, else an instance of the prefab GUI/MessageBox/&lt;name&gt; made the
/// first time it is shown (kept, hidden, for the next showing, under the manager). The back key leaves the top
/// dialog with Esc.
/// </summary>
public class CibaModalDialogManager : MonoBehaviour
{
    public const string PREFAB_DIR = "GUI/MessageBox/";

    static CibaModalDialogManager _instance;
    static Dictionary<string, CibaModalDialog> _dialogs = new Dictionary<string, CibaModalDialog>();
    // Shown dialogs, the top one last.
    static List<CibaModalDialog> _shown = new List<CibaModalDialog>();

    static CibaModalDialogManager instance
    {
        get
        {
            if (_instance == null)
            {
                new GameObject("CibaModalDialogManager").AddComponent<CibaModalDialogManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        if (_instance == this)
            _instance = null;
    }

    void Update()
    {
        if (_shown.Count > 0 && Input.GetKeyUp(KeyCode.Escape))
        {
            Exit(ModalDialogExitCode.Esc);
        }
    }

    /// <summary>
    /// Null when there is no such dialog.
    /// </summary>
    public static CibaModalDialog Show(string name)
    {
        return _Show<CibaModalDialog>(name);
    }

    public static GameObject ShowOld(string name, Dictionary<ModalDialogExitCode, ModalDialogExitCallback> callbacks = null)
    {
        CibaModalDialog dialog = Show(name);
        if (dialog == null)
            return null;
        if (callbacks != null)
        {
            foreach (KeyValuePair<ModalDialogExitCode, ModalDialogExitCallback> kv in callbacks)
            {
                dialog.SetExitCallback(kv.Key, kv.Value);
            }
        }
        return dialog.gameObject;
    }

    public static CibaMessageBoxOK Show_MessageBoxOK()
    {
        return _Show<CibaMessageBoxOK>("MessageBoxOK");
    }

    public static CibaMessageBoxYesNo Show_MessageBoxYesNo()
    {
        return _Show<CibaMessageBoxYesNo>("MessageBoxYesNo");
    }

    public static bool IsInShown(string name)
    {
        _Prune();
        return _shown.Exists(d => d.dialogName == name);
    }

    /// <summary>
    /// Hides the top dialog, then runs its callback for the code (which may leave the dialog below in turn).
    /// </summary>
    public static void Exit(ModalDialogExitCode code)
    {
        _Prune();
        if (_shown.Count == 0)
        {
            Debug.LogError("CibaModalDialogManager.Exit(" + code + "): no dialog is shown");
            return;
        }
        CibaModalDialog top = _shown[_shown.Count - 1];
        _shown.RemoveAt(_shown.Count - 1);
        top._Close(code);
    }

    static T _Show<T>(string name) where T : CibaModalDialog
    {
        _Prune();
        T dialog = _Find<T>(name);
        if (dialog == null)
        {
            Debug.LogError("CibaModalDialogManager: no dialog " + name);
            return null;
        }
        _shown.Remove(dialog);
        _shown.Add(dialog);
        dialog._Open();
        return dialog;
    }

    static T _Find<T>(string name) where T : CibaModalDialog
    {
        CibaModalDialog known;
        if (_dialogs.TryGetValue(name, out known) && known != null && known is T)
            return (T)known;

        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            GameObject prefab = Resources.Load<GameObject>(PREFAB_DIR + name);
            if (prefab == null)
                return null;
            go = Instantiate(prefab);
            go.name = name;
            go.transform.SetParent(instance.transform);
        }

        T dialog = go.GetComponent<T>();
        if (dialog == null)
            dialog = go.AddComponent<T>();
        dialog.dialogName = name;
        _dialogs[name] = dialog;
        return dialog;
    }

    // Dialogs of an unloaded scene are gone.
    static void _Prune()
    {
        _shown.RemoveAll(d => d == null);
    }
}
