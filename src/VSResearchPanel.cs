/*
 * Init sets instance and the Light tab, and every tab click or completion ends in Renew, which
 * rebuilds the item list from VSWorldData.reserach. A completion checks blueprints and money
 * again, deducts the cost, marks the research complete and unlocks the matching fleet entry when
 * the fleet lacks it. It then saves all world data and redraws the list. Close exits with YES.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Research box ("MessageBoxResearch"): one item (a Text with a Button) for each research of the
/// chosen tab (light, middle or heavy units, or turrets and skills) with its blueprint progress. A
/// ready item (enough blueprints) can be completed for its money cost, which unlocks the unit,
/// turret or skill in the fleet. instance is set while the box is open.
/// </summary>
public class VSResearchPanel : MonoBehaviour
{
    public static VSResearchPanel instance;

    public Transform content;
    public GameObject itemPrefab;
    public Button buttonLight;
    public Button buttonMiddle;
    public Button buttonHeavy;
    public Button buttonOther;
    public Button buttonClose;

    /// <summary>
    /// _tab picks the defence type only while _unitTab is true; the Other tab ignores it.
    /// </summary>
    bool _unitTab = true;
    DefenceType _tab = DefenceType.Light;

    void Awake()
    {
        if (buttonLight != null) buttonLight.onClick.AddListener(OnClickLight);
        if (buttonMiddle != null) buttonMiddle.onClick.AddListener(OnClickMiddle);
        if (buttonHeavy != null) buttonHeavy.onClick.AddListener(OnClickHeavy);
        if (buttonOther != null) buttonOther.onClick.AddListener(OnClickOther);
        if (buttonClose != null) buttonClose.onClick.AddListener(OnClickClose);
    }

    // Closing the box hides or destroys it; either way it is no longer the open panel.
    void OnDisable()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void Init()
    {
        instance = this;
        _unitTab = true;
        _tab = DefenceType.Light;
        Renew();
    }

    public void OnClickLight()
    {
        _SetTab(DefenceType.Light);
    }

    public void OnClickMiddle()
    {
        _SetTab(DefenceType.Middle);
    }

    public void OnClickHeavy()
    {
        _SetTab(DefenceType.Heavy);
    }

    public void OnClickOther()
    {
        _unitTab = false;
        VSAudioPlayer.PlayOneShot(VSAudio.UIMenuSwitch);
        Renew();
    }

    void _SetTab(DefenceType t)
    {
        _unitTab = true;
        _tab = t;
        VSAudioPlayer.PlayOneShot(VSAudio.UIMenuSwitch);
        Renew();
    }

    bool _InTab(VSResearchCondition condition)
    {
        if (condition.genericType == GenericType.Unit)
        {
            // Units go to the Light, Middle or Heavy tab by the defence type of their unit doc.
            return _unitTab && SimpleUnitDefine.GetDefenceType(SimpleUnitDefine.GetUnitDoc(condition.name)) == _tab;
        }
        // Turrets and base skills go only to the Other tab; any other generic type is listed on no
        // tab.
        return !_unitTab && (condition.genericType == GenericType.Turret || condition.genericType == GenericType.BaseSkill);
    }

    /// <summary>
    /// Redraws the list, after a tab switch, a completion or new blueprints.
    /// </summary>
    public void Renew()
    {
        VSResearch research = VSWorldData.reserach;
        // Destroy only takes effect at the end of the frame, so the children are also detached to
        // leave content empty before the new items are added.
        for (int i = content.childCount - 1; i >= 0; --i)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        content.DetachChildren();

        List<VSResearchCondition> list = new List<VSResearchCondition>();
        foreach (var pair in research.researchCondition)
        {
            // Only conditions that have a research item are listed, in the enumeration order of
            // researchCondition.
            if (research.researchItems.ContainsKey(pair.Key) && _InTab(pair.Value))
            {
                list.Add(pair.Value);
            }
        }

        foreach (VSResearchCondition condition in list)
        {
            // Each click listener captures its own name from this loop local.
            string name = condition.name;
            GameObject item = Instantiate(itemPrefab);
            item.transform.SetParent(content);
            item.transform.localScale = Vector3.one;
            item.SetActive(true);

            // Turret names are looked up in the Unit bank too; only base skills use the Skill
            // bank.
            string category = condition.genericType == GenericType.BaseSkill ? "Skill" : "Unit";
            Text text = item.GetComponent<Text>();
            text.text = CibaLocalization.GetCore(category, name) + " " + research.GetResearchProgress(name);

            Button button = item.GetComponent<Button>();
            if (button != null)
            {
                // A completed or not-yet-ready item stays visible but cannot be clicked.
                button.interactable = !research.IsResearchComplete(name) && research.IsResearchReady(name);
                button.onClick.AddListener(() => OnClickComplete(name));
            }
        }
        // Children that implement MC_Renew refresh along with the list; DontRequireReceiver keeps
        // the call silent when none does.
        BroadcastMessage("MC_Renew", SendMessageOptions.DontRequireReceiver);
    }

    public void OnClickComplete(string name)
    {
        VSResearch research = VSWorldData.reserach;
        // OnClickComplete is public, so readiness is checked here and not left to the button's
        // interactable state; an already completed research also gets the blueprint message.
        if (research.IsResearchComplete(name) || !research.IsResearchReady(name))
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("NoEnoughBlueprint");
            return;
        }
        VSResearchCondition condition = research.GetResearchCondition(name);
        // CostMoney deducts only when the balance covers the cost, so a failure leaves both money
        // and research unchanged.
        if (!VSWorldData.info.CostMoney(condition.cost))
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("NoEnoughMoney");
            return;
        }

        research.Complete(name);
        switch (condition.genericType)
        {
            case GenericType.Unit:
                // Each unlock runs only when the fleet lacks the entry, so nothing already owned
                // is unlocked a second time.
                if (VSWorldData.fleet.GetUnitInfo(name) == null) VSWorldData.fleet.UnlockUnit(name);
                break;
            case GenericType.Turret:
                if (!VSWorldData.fleet.HasTurret(name)) VSWorldData.fleet.UnlockTurret(name);
                break;
            case GenericType.BaseSkill:
                if (!VSWorldData.fleet.HasSkill(name)) VSWorldData.fleet.UnlockSkill(name);
                break;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIUnlock);
        VSWorldData.SaveAll();
        Renew();
    }

    public void OnClickClose()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        CibaModalDialogManager.Exit(ModalDialogExitCode.YES);
    }
}
