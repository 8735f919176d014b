using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An operation button of the VS2 info panel: shows its info's text for the source and runs the
/// info's action when clicked.
/// </summary>
public class VS2GenericOperButton : MonoBehaviour
{
    public Button button;
    public Text text;

    [HideInInspector]
    public VS2GenericSource source;
    [HideInInspector]
    public VS2GenericOperButtonInfo info;

    public void Init(VS2GenericOperButtonInfo info, VS2GenericSource source)
    {
        this.info = info;
        this.source = source;
        if (button == null) button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
        Refresh();
    }

    public void Refresh()
    {
        if (text != null) text.text = info.GetText(source);
        button.interactable = info.IsEnable(source);
    }

    public void OnClick()
    {
        info.OnClick(this);
    }
}
