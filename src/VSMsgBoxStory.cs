using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Story box ("MessageBoxStory"): pages through the story's lines from the Story localization bank
/// (category storyKey, keys 0, 1, ... until one is missing) and closes after the last one.
/// </summary>
public class VSMsgBoxStory : MonoBehaviour
{
    public Text textContent;
    public Button buttonNext;
    public Button buttonSkip;

    string _storyKey;
    int _page;

    void Awake()
    {
        if (buttonNext != null) buttonNext.onClick.AddListener(OnClickNext);
        if (buttonSkip != null) buttonSkip.onClick.AddListener(OnClickSkip);
    }

    public void Init(string storyKey)
    {
        _storyKey = storyKey;
        _page = 0;
        if (!_ShowPage())
        {
            _Close();
        }
    }

    bool _ShowPage()
    {
        string text = CibaLocalization.GetEmptyIfNull(Common.Story, _storyKey, _page.ToString());
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        textContent.text = text;
        return true;
    }

    public void OnClickNext()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        _page++;
        if (!_ShowPage())
        {
            _Close();
        }
    }

    public void OnClickSkip()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        _Close();
    }

    void _Close()
    {
        // Ok, as the first launch waits for; the hard mode story listens for YES.
        CibaModalDialogManager.Exit(ModalDialogExitCode.Ok);
    }
}
