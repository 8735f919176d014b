using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tech tree box ("MessageBoxTechTree"): the tech points left of those the base level gives, and one
/// item (a Text with a Button) for each tech of TechDefine with its level. A tech whose prerequisite
/// is met is levelled for one point up to its max level; the whole tree is reset for
/// VSConst.techResetCost money, which gives every point back. Closes with YES (the openers register
/// OK, YES or Close, which are the same code).
/// </summary>
public class VSTechTreePanel : MonoBehaviour
{
    public Text textTechPoint;
    public Text textResetCost;
    public Transform content;
    public GameObject itemPrefab;
    public Button buttonReset;
    public Button buttonClose;

    void Awake()
    {
        if (buttonReset != null) buttonReset.onClick.AddListener(OnClickReset);
        if (buttonClose != null) buttonClose.onClick.AddListener(OnClickClose);
    }

    // The box is shown: the points follow the base level as it is now.
    void OnEnable()
    {
        VSWorldData.tech.Check();
        Renew();
    }

    public void Renew()
    {
        VSPlayerTechData tech = VSWorldData.tech;
        textTechPoint.text = tech.techPointLeft + "/" + tech.techPoint;
        textResetCost.text = VSConst.techResetCost.ToString();

        for (int i = content.childCount - 1; i >= 0; --i)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        content.DetachChildren();

        foreach (VSTech define in VSTechDefine.inst.techs)
        {
            string type = define.type.ToString();
            int level = tech.GetTech(define.type);
            GameObject item = Instantiate(itemPrefab);
            item.transform.SetParent(content);
            item.transform.localScale = Vector3.one;
            item.SetActive(true);

            Text text = item.GetComponent<Text>();
            text.text = CibaLocalization.GetCore("Tech", type) + " Lv." + level + "/" + define.maxLevel;

            Button button = item.GetComponent<Button>();
            if (button != null)
            {
                button.interactable = level < define.maxLevel && tech.techPointLeft > 0 && tech.IsTechEnable(define.type);
                button.onClick.AddListener(() => OnClickLevelUp(type));
            }
        }
        if (buttonReset != null)
        {
            buttonReset.interactable = tech.GetTechPointUsed() > 0;
        }
    }

    public void OnClickLevelUp(string techType)
    {
        VSTechType type = (VSTechType)System.Enum.Parse(typeof(VSTechType), techType);
        VSPlayerTechData tech = VSWorldData.tech;
        if (tech.GetTech(type) >= VSTechDefine.Get(type).maxLevel)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("MaxLimit");
            return;
        }
        if (!tech.IsTechEnable(type))
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("TechLocked");
            return;
        }
        if (tech.techPointLeft <= 0)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("NoEnoughTechPoint");
            return;
        }
        // LevelUpTech saves.
        tech.LevelUpTech(type);
        VSAudioPlayer.PlayOneShot(VSAudio.UILevelUp);
        Renew();
    }

    public void OnClickReset()
    {
        VSPlayerTechData tech = VSWorldData.tech;
        if (tech.GetTechPointUsed() == 0)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        if (!VSWorldData.info.CostMoney(VSConst.techResetCost))
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("NoEnoughMoney");
            return;
        }
        VSWorldData.account.Save();
        // ClearTech recounts the points and saves.
        tech.ClearTech();
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        Renew();
    }

    public void OnClickClose()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        CibaModalDialogManager.Exit(ModalDialogExitCode.YES);
    }
}
