/*
 * A single popup that shows an installed driver's name, level and description. It offers a paid
 * level-up and a paid reset of the slot. Awake registers the instance in a static field and hides
 * it, and the static methods forward to it. Show stores the slot context, fills the texts, places
 * the window at the given point kept inside its parent, and plays a 0.25 s tween. Touch-outside
 * closing is armed only when that tween completes. Update runs only while the object is active,
 * which is after Show. It checks for that outside touch and colors the cost texts by
 * affordability. Button handlers spend money and blueprints, save, and refresh both this popup and
 * the originating VSDriverItem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

internal class VSDriverSlotInfoPopupWindow : MonoBehaviour 
{
    // inst
    static VSDriverSlotInfoPopupWindow inst;
    
    // static
    public static void ShowDriverSlotInfo(VS2GenericSource source, VSDriverSlot driverSlot, Color[] qualityColor, VSDriverItem driverItem, Vector2 clickPosition)
    {
        inst.Show(source, driverSlot, qualityColor, driverItem, clickPosition);
    }
    public static void HideDriverSlotInfo()
    {
        inst.Hide();
    }

    public static bool isInShown
    {
        get
        {
            return inst.inShown;
        }
    }

    // cache
    float value;
    /// <summary>
    /// inShown mirrors visibility. enableClose stays false until the opening tween completes, so
    /// the touch that opened the popup cannot close it at once.
    /// </summary>
    bool inShown;
    bool enableClose;

    // UI
    public Text textName;
    public Text textDesc;
    public Button buttonLevelUp;
    public Button buttonReset;
    public Text textLevelUpCost;
    public Text textResetCost;

    /// <summary>
    /// Taken from the reset cost text and reused as the normal color for both cost texts.
    /// </summary>
    private Color _orignButtonTextColor;

    private VS2GenericSource _source;
    private VSDriverSlot _driverSlot;
    private Color[] _qualityColor;
    private VSDriverItem _driverItem;

    void Awake () 
    {
        inst = this;
        gameObject.SetActive(false);

        _orignButtonTextColor = textResetCost.color;

        buttonLevelUp.onClick.AddListener(OnClickLevelUp);
        buttonReset.onClick.AddListener(OnClickReset);
    }

    /// <summary>
    /// Returns true only when a touch began this frame and the UI raycast at it hits nothing under
    /// this window. Only the first began touch is tested, and mouse input is not examined. A touch
    /// over no UI at all also counts as outside. IsChildOf is true for this transform itself.
    /// </summary>
    bool _IsPointerTouchButNotOnButton()
    {
        Vector2 mousePosition = new Vector2();
        bool fetchPositionError = false;
        
        if (Input.touches.Length > 0)
        {
            for (int i = 0; i < Input.touches.Length; i++)
                if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                mousePosition = Input.GetTouch(i).position;
                fetchPositionError = true;
                break;
            }
        }
        

        // return if no touch began
        if (!fetchPositionError)
        {
            return false;
        }

        // Set up the new Pointer Event
        PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
        
        // Set the Pointer Event Position to that of the game object
        pointerEventData.position = mousePosition;
        
        // Create a list of Raycast Results
        bool isUI = false;
        List<RaycastResult> results = new List<RaycastResult>();
        
        // Raycast using the Graphics Raycaster and mouse click position
        EventSystem.current.RaycastAll(pointerEventData, results);
        
        foreach (RaycastResult result in results)
        {
            if (result.gameObject.transform.IsChildOf(transform)) 
            {
                isUI = true;
            }
        }
        
        return !isUI;
    }

    void Update () 
    {
        if (inShown && enableClose && _IsPointerTouchButNotOnButton()) 
        {
            Hide();
        }


        // Affordability coloring runs every visible frame so the texts follow money and blueprints
        // as they change.
        VSDriver driver = VSDriverDefine.Get(_driverSlot.driverName);
                
        bool requireCan = true;
        // money check
        if (VSWorldData.account.money < 2000) 
        {
            requireCan = false;
        }
        
        if (!requireCan)
        {
            textResetCost.color = VSConst.uiColorError;
        }
        else 
        {
            textResetCost.color = _orignButtonTextColor;
        }



        requireCan = true;
        // money check
        if (VSWorldData.account.money < driver.GetLevelUpMoneyCost(_driverSlot.level, _source.type == GenericType.Unit)) 
        {
            requireCan = false;
        }

        // blueprint check
        if (VSWorldData.reserach[_source.genericName] < driver.GetLevelBlueprintCost(_driverSlot.level, _source.type == GenericType.Unit)) 
        {
            requireCan = false;
        }
        
        if (!requireCan)
        {
            textLevelUpCost.color = VSConst.uiColorError;
        }
        else 
        {
            textLevelUpCost.color = _orignButtonTextColor;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        inShown = false;
        enableClose = false;
        // Returns the window to its closed state; Show sets inShown again, and only the tween
        // completion sets enableClose.
        value = 0;
    }

    private void _ClampToWindow()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        // Valid localPosition range that keeps this rect inside the parent rect. With a parent min
        // of (-500, -300) and a window min of (-100, -50), the lowest allowed position is (-400,
        // -250).
        Vector3 minPosition = transform.parent.GetComponent<RectTransform>().rect.min - rectTransform.rect.min;
        Vector3 maxPosition = transform.parent.GetComponent<RectTransform>().rect.max - rectTransform.rect.max;
        
        Vector3 pos = rectTransform.localPosition;
        pos.x = Mathf.Clamp(rectTransform.localPosition.x, minPosition.x, maxPosition.x);
        pos.y = Mathf.Clamp(rectTransform.localPosition.y, minPosition.y, maxPosition.y);
        rectTransform.localPosition = pos;
    }

    public void Show(VS2GenericSource source, VSDriverSlot driverSlot, Color[] qualityColor, VSDriverItem driverItem, Vector2 clickPosition)
    {
        // Activating first makes Update run from the next frame, and _driverSlot is assigned
        // before that frame.
        gameObject.SetActive(true);
        inShown = true;

        _source = source;
        _driverSlot = driverSlot;
        _qualityColor = qualityColor;
        _driverItem = driverItem;

        _SetState();

        Vector2 localPosition;
        // A null camera treats clickPosition as a screen point, as for an overlay canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform.parent.GetComponent<RectTransform>(), clickPosition, null, out localPosition);
        RectTransform rootRect = this.transform.parent.GetComponent<RectTransform>();
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.localPosition = localPosition;
        _ClampToWindow();

        enableClose = false;
        // Stopping any running tween means only the new tween's completion re-enables closing.
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f, 
            "to", 1f, 
            "time", 0.25f, 
            "ignoretimescale", true, 
            "onupdate", "_OnUpdate", 
            "oncomplete", "_EnableClose"));
    }

    /// <summary>
    /// Named in the tween hash and called by name, like _EnableClose; renaming either breaks that
    /// link.
    /// </summary>
    private void _OnUpdate(float v)
    {
    }

    private void _EnableClose()
    {
        enableClose = true;
    }

    /// <summary>
    /// The maximum level is 5 for every source type.
    /// </summary>
    private int _GetMaxLevel()
    {
        return (_source.type == GenericType.Unit ? 5 : 5);
    }

    private void _SetState()
    {
        // Texts are filled only for an Installed slot; in any other state they keep their previous
        // contents.
        if (_driverSlot.state == VSUnitDriverSlotState.Installed) 
        {
            VSDriver driver = VSDriverDefine.Get(_driverSlot.driverName);

            // Only the first two '_'-separated parts of the driver name form the localization key,
            // so "x_y_z" looks up "x_y". A name with no '_' makes split[1] throw.
            string[] split = _driverSlot.driverName.Split('_');
            textName.text = CibaLocalization.GetCore("Driver", split[0]+"_"+split[1]);
            textName.text += " ";
            // The level key is "L" plus the level, so level 3 looks up "L3".
            textName.text += CibaLocalization.GetCore("DriverLevel", "L"+_driverSlot.level);
            // The driver's quality indexes the color array passed in from the item.
            textName.color = _qualityColor[driver.quality];

            textDesc.text = driver.GetDesc(_driverSlot.level);
            textResetCost.text = CibaLocalization.FormatUI("DriverSlotResetCast", 2000);

            // At the maximum level the cost text is blanked and the button is disabled, so the
            // handler's MaxLimit check is a second guard.
            if (_driverSlot.level >= _GetMaxLevel()) 
            {
                textLevelUpCost.text = string.Empty;
                buttonLevelUp.interactable = false;
            }
            else 
            {
                textLevelUpCost.text = CibaLocalization.FormatUI("DriverSlotLevelUpCast", driver.GetLevelBlueprintCost(_driverSlot.level, _source.type == GenericType.Unit).ToString(), driver.GetLevelUpMoneyCost(_driverSlot.level, _source.type == GenericType.Unit).ToString());
                buttonLevelUp.interactable = true;
            }
        }
    }

    /// <summary>
    /// Checks run in order and return on the first failure, so only one message shows. Both costs
    /// are computed from the level before it is incremented.
    /// </summary>
    void OnClickLevelUp()
    {
        if (_driverSlot.level >= _GetMaxLevel()) 
        {
            CibaPopupTextWindow.ShowMsgWithKey("MaxLimit");
            return;
        }

        VSDriver driver = VSDriverDefine.Get(_driverSlot.driverName);

        if (VSWorldData.account.money < driver.GetLevelUpMoneyCost(_driverSlot.level, _source.type == GenericType.Unit)) 
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("NoEnoughMoney");
            return;
        }

		if (VSWorldData.reserach[_source.genericName] < driver.GetLevelBlueprintCost(_driverSlot.level, _source.type == GenericType.Unit)) 
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("NoEnoughBlueprint");
            return;
        }

        VSWorldData.info.CostMoney(driver.GetLevelUpMoneyCost(_driverSlot.level, _source.type == GenericType.Unit));
		VSWorldData.reserach.Cost(_source.genericName, driver.GetLevelBlueprintCost(_driverSlot.level, _source.type == GenericType.Unit));
        VSAudioPlayer.PlayOneShot(VSAudio.UIDriverInstall);
        // The level rises only after both costs are taken; SaveAll persists it. The item redraws
        // its level icon, and _SetState shows the next level's description and price.
        _driverSlot.level++;
        VSWorldData.SaveAll();
        _driverItem.SetState();


        _SetState();
    }

    void OnClickReset()
    {
        // Only affordability is checked on click; the 2000 is charged in the Yes callback, not
        // here.
        if (VSWorldData.account.money < 2000) 
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            CibaPopupTextWindow.ShowMsgWithKey("NoEnoughMoney");
            return;
        }


        var dic = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        dic.Add(ModalDialogExitCode.MsgBoxYesNo_Yes, () => {
            VSAudioPlayer.PlayOneShot(VSAudio.UIDriverGiveUp);
            _driverSlot.level = 1;
            _driverSlot.state = VSUnitDriverSlotState.Empty;
            VSWorldData.info.CostMoney(2000);
            VSWorldData.info.Save();
            VSWorldData.driver.Save();
            _driverItem.SetState();
        });
        dic.Add(ModalDialogExitCode.MsgBoxYesNo_No, () => {
            VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        });
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);

        // On Yes, the slot goes back to Empty at level 1, 2000 is charged, and money and driver
        // data are saved. The lambdas read _driverSlot and _driverItem when they run, so a later
        // Show before the answer changes which slot they touch.
        CibaModalDialogManager.Show_MessageBoxYesNo()
            .ShowMsg("DriverResetMsg")
            .ShowYes("ButtonPlugout")
            .ShowNo("ButtonCancel")
            .DisableSound()
            .SetExitCallback(ModalDialogExitCode.MsgBoxYesNo_Yes, () => {
                VSAudioPlayer.PlayOneShot(VSAudio.UIDriverGiveUp);
                _driverSlot.level = 1;
                _driverSlot.state = VSUnitDriverSlotState.Empty;
                VSWorldData.info.CostMoney(2000);
                VSWorldData.info.Save();
                VSWorldData.driver.Save();
                _driverItem.SetState();
            })
            .SetExitCallback(ModalDialogExitCode.MsgBoxYesNo_No, () => {
                VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
            });

        _SetState();
        // The popup closes while the yes/no dialog is still waiting for an answer.
        Hide();
    }
}
