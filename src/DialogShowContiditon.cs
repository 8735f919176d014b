using UnityEngine;

/// <summary>
/// On a tutorial hint object that a dialog line reveals (VSDialogItem.uiShow): the dialog shows it
/// only when IsShow is true.
/// </summary>
public class DialogShowContiditon : MonoBehaviour
{
    public virtual bool IsShow()
    {
        return true;
    }
}
