using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog box ("MessageBoxVSDialog"): plays a stage's lines one click at a time. A line's uiShow
/// names a child of the tutorial panel to reveal while it shows; a child with a
/// DialogShowContiditon is revealed only when IsShow is true. When the stage ends (or is skipped,
/// unless disableSkip) it records a one-time stage as played and closes.
/// </summary>
public class VSMsgBoxDialog : MonoBehaviour
{
    public GameObject panelDialog;
    public RectTransform panelPositionNode;
    public Text textName;
    public Text textContent;
    public Image imageAvatarLeft;
    public Image imageAvatarRight;
    public Button buttonNext;
    public Button buttonSkip;

    public float positionUpY = 300f;
    public float positionDownY = -300f;

    VSDialogStage _stage;
    GameObject _tutorialPanel;
    GameObject _shown;
    int _index;

    void Awake()
    {
        if (buttonNext != null) buttonNext.onClick.AddListener(OnClickNext);
        if (buttonSkip != null) buttonSkip.onClick.AddListener(OnClickSkip);
    }

    public void Init(VSDialogStage stage, GameObject tutorialPanel = null)
    {
        _stage = stage;
        _tutorialPanel = tutorialPanel;
        _index = 0;
        if (buttonSkip != null)
        {
            buttonSkip.gameObject.SetActive(!stage.disableSkip);
        }
        if (stage.dialogItems == null || stage.dialogItems.Length == 0)
        {
            _End();
            return;
        }
        _ShowItem(stage.dialogItems[0]);
    }

    void _ShowItem(VSDialogItem item)
    {
        if (panelDialog != null)
        {
            panelDialog.SetActive(!item.hide);
        }
        if (panelPositionNode != null)
        {
            Vector2 p = panelPositionNode.anchoredPosition;
            p.y = item.positionUp ? positionUpY : positionDownY;
            panelPositionNode.anchoredPosition = p;
        }
        textName.text = item.name;
        textContent.text = item.content;

        // lr: true puts the speaker on the right.
        Image avatar = item.lr ? imageAvatarRight : imageAvatarLeft;
        Image other = item.lr ? imageAvatarLeft : imageAvatarRight;
        if (other != null) other.gameObject.SetActive(false);
        if (avatar != null)
        {
            bool hasAvatar = !string.IsNullOrEmpty(item.avatar);
            avatar.gameObject.SetActive(hasAvatar);
            if (hasAvatar)
            {
                avatar.sprite = Resources.Load<Sprite>("GUI/Avatar/" + item.avatar);
            }
        }

        _HideShown();
        if (_tutorialPanel != null && !string.IsNullOrEmpty(item.uiShow))
        {
            Transform t = _tutorialPanel.transform.Find(item.uiShow);
            if (t != null)
            {
                DialogShowContiditon condition = t.GetComponent<DialogShowContiditon>();
                if (condition == null || condition.IsShow())
                {
                    _tutorialPanel.SetActive(true);
                    t.gameObject.SetActive(true);
                    _shown = t.gameObject;
                }
            }
        }
    }

    void _HideShown()
    {
        if (_shown != null)
        {
            _shown.SetActive(false);
            _shown = null;
        }
    }

    public void OnClickNext()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        _index++;
        if (_stage == null || _index >= _stage.dialogItems.Length)
        {
            _End();
            return;
        }
        _ShowItem(_stage.dialogItems[_index]);
    }

    public void OnClickSkip()
    {
        if (_stage != null && _stage.disableSkip) return;
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        _End();
    }

    void _End()
    {
        _HideShown();
        if (_stage != null)
        {
            VSWorldData.dialogPlay.AddPlay(_stage);
        }
        _stage = null;
        // Ok; the tutorial end waits for Good and the mission start for Okay.
        CibaModalDialogManager.Exit(ModalDialogExitCode.Ok);
    }
}
