using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The root of one modal dialog. Each time the dialog is shown it starts with no exit callbacks; leaving it
/// (CibaModalDialogManager.Exit) hides it and runs the callback registered for the exit code.
/// </summary>
public class CibaModalDialog : MonoBehaviour
{
    [HideInInspector]
    public string dialogName;

    Dictionary<ModalDialogExitCode, ModalDialogExitCallback> _callbacks = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();

    public CibaModalDialog SetExitCallback(ModalDialogExitCode code, ModalDialogExitCallback callback)
    {
        _callbacks[code] = callback;
        return this;
    }

    /// <summary>
    /// A button of the dialog: leaves it with the exit code of that name (e.g. "Ok", "Cancel").
    /// </summary>
    public void OnClickExit(string code)
    {
        CibaModalDialogManager.Exit((ModalDialogExitCode)System.Enum.Parse(typeof(ModalDialogExitCode), code));
    }

    internal virtual void _Open()
    {
        _callbacks = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        gameObject.SetActive(true);
    }

    internal void _Close(ModalDialogExitCode code)
    {
        gameObject.SetActive(false);
        ModalDialogExitCallback callback;
        if (_callbacks.TryGetValue(code, out callback) && callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// The child of that name, made when the dialog has none.
    /// </summary>
    protected static Transform _Child(Transform parent, string name)
    {
        Transform child = parent.Find(name);
        if (child == null)
        {
            child = new GameObject(name).transform;
            child.SetParent(parent);
        }
        return child;
    }

    protected static T _Get<T>(Transform t) where T : Component
    {
        T c = t.GetComponent<T>();
        if (c == null)
        {
            c = t.gameObject.AddComponent<T>();
        }
        return c;
    }
}
