/*
 * A clickable cell for one driver slot of a source, drawn in one of four looks: disabled, Locked,
 * Empty or Installed. Init or InitDisable supplies the context, and SetState draws the matching
 * panel. Update recolors cost texts each frame depending on whether the player can pay.
 * OnPointerDown charges money, blueprints or level and moves a slot from Locked to Empty. An Empty
 * slot opens the random-driver dialog, and an Installed one opens the shared
 * VSDriverSlotInfoPopupWindow. That popup calls SetState back after a level-up or reset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class VSDriverItem : MonoBehaviour, IPointerDownHandler 
{
	public Image iconDriver;
	public Image iconLevel;
	public Image iconQuality;
	public GameObject panelLocked;
	public GameObject panelInstall;
	public Text textUnlockCast;
	public Text textUnlockLevel;
	public Text textInstallCast;
	public Text textInstallCastBp;
	public Text textInstallLabel;
	public GameObject panelDisable;

	/// <summary>
	/// Set by Init; Update and the click handler read them, so a cell needs Init before it handles
	/// non-disabled frames.
	/// </summary>
	private VS2GenericSource _source;
	private VSDriverSlot _driverSlot;
	private Color[] _qualityColor;
	/// <summary>
	/// Colors captured in Awake, so Update can put texts back after tinting them with
	/// VSConst.uiColorError.
	/// </summary>
	private Color _orignTextUnlockLevelColor;
	private Color _orignTextUnlockCastColor;
	private Color _orginTextInstallLabelColor;
	private Color _orginTextInstallCastBpColor;
	private Color _orginTextInstallCastColor;

	/// <summary>
	/// Slot position, which sets both unlock level and unlock price; for example, index 2 needs
	/// level 10 + 2*5 = 20.
	/// </summary>
	private int _index;
	/// <summary>
	/// When true, SetState shows only panelDisable, Update does nothing, and clicks only play the
	/// error sound.
	/// </summary>
	private bool _disable;

	static int[] __other_level = new int[]{5, 10, 20, 30, 30};

	void Awake () 
	{
		_orignTextUnlockLevelColor = textUnlockLevel.color;
		_orignTextUnlockCastColor = textUnlockCast.color;
		_orginTextInstallLabelColor = textInstallLabel.color;
		_orginTextInstallCastBpColor = textInstallCastBp.color;
		_orginTextInstallCastColor = textInstallCast.color;
	}

	/// <summary>
	/// Install price in money: 1200 for a Unit source, 1800 for any other type.
	/// </summary>
	private int _GetDriverInstallMoneyCost()
	{
		return (_source.type == GenericType.Unit ? 1200 : 1800);
	}

	/// <summary>
	/// Install price in blueprints: 15 for a Unit source, 25 for any other type.
	/// </summary>
	private int _GetDriverInstallBlueprintCost()
	{
		return (_source.type == GenericType.Unit ? 15 : 25);
	}

	public void OnPointerDown (PointerEventData eventData) 
	{
		if (_disable) 
		{
			VSAudioPlayer.PlayOneShot(VSAudio.UIError);
			return;
		}

		if (_driverSlot.state == VSUnitDriverSlotState.Locked) 
		{
			// Every check runs even after one fails, so each unmet requirement plays its own error
			// and popup; payment happens only if all pass.
			bool requireCan = true;
			if (VSWorldData.account.money < _GetUnlockCast()) 
			{
				VSAudioPlayer.PlayOneShot(VSAudio.UIError);
				CibaPopupTextWindow.ShowMsgWithKey("NoEnoughMoney", eventData.position);
				requireCan = false;
			}
			
			// Same threshold as _GetUnlockLevel: 10 + index*5.
			if (_source.levelBase < 10+_index*5) 
			{
				VSAudioPlayer.PlayOneShot(VSAudio.UIError);
				CibaPopupTextWindow.ShowMsgWithKey("NoEnoughLevel", eventData.position);
				requireCan = false;
			}

			if (requireCan) 
			{
				// Money is charged first, then the slot becomes Empty and driver data is saved;
				// SetState then redraws the cell with the install panel.
				VSWorldData.info.CostMoney(_GetUnlockCast());
				VSAudioPlayer.PlayOneShot(VSAudio.UIDriverInstall);

				_driverSlot.state = VSUnitDriverSlotState.Empty;
				VSWorldData.driver.Save();
				
				this.SetState();
			}
		}
		else if (_driverSlot.state == VSUnitDriverSlotState.Empty) 
		{
			bool requireCan = true;
			if (VSWorldData.account.money < _GetDriverInstallMoneyCost()) 
			{
				VSAudioPlayer.PlayOneShot(VSAudio.UIError);
				CibaPopupTextWindow.ShowMsgWithKey("NoEnoughMoney", eventData.position);
				requireCan = false;
			}

			// reserach is indexed by the source's genericName and gives that source's blueprint
			// count.
			if (VSWorldData.reserach[_source.genericName] < _GetDriverInstallBlueprintCost()) 
			{
				VSAudioPlayer.PlayOneShot(VSAudio.UIError);
				CibaPopupTextWindow.ShowMsgWithKey("NoEnoughBlueprint", eventData.position);
				requireCan = false;
			}

			if (requireCan) 
			{
				VSWorldData.info.CostMoney(_GetDriverInstallMoneyCost());
				VSWorldData.reserach.Cost(_source.genericName, _GetDriverInstallBlueprintCost());
				// Spending is saved before the dialog opens; the Close callback redraws this cell
				// from whatever state the dialog left in the slot.
				VSWorldData.SaveAll();

				var dic = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
				dic.Add(ModalDialogExitCode.Close, () => {
					SetState();
				});
				
				var msgBox = CibaModalDialogManager.ShowOld("MessageBoxDriverRandom", dic).GetComponent<VSMsgBoxDriverRandom>();
				msgBox.Init(_source, _driverSlot, _qualityColor);
			}
		}
        else if (_driverSlot.state == VSUnitDriverSlotState.Installed)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
			// Near the bottom (y below 500), the popup anchor is pushed up by the cell height plus
			// 410; otherwise it is placed half a cell height below. The popup converts this point
			// with no camera.
			if (eventData.position.y < 500f)
			{
				VSDriverSlotInfoPopupWindow.ShowDriverSlotInfo(_source, _driverSlot, _qualityColor, this, (Vector2)GetComponent<RectTransform>().position+new Vector2(0, GetComponent<RectTransform>().sizeDelta.y+410f));
			}
			else
			{
				VSDriverSlotInfoPopupWindow.ShowDriverSlotInfo(_source, _driverSlot, _qualityColor, this, (Vector2)GetComponent<RectTransform>().position+new Vector2(0, -GetComponent<RectTransform>().sizeDelta.y/2));
			}
        }
    }

	/// <summary>
	/// Both branches give 10 + index*5; index 0 needs Lv.10, index 3 needs Lv.25.
	/// </summary>
	private int _GetUnlockLevel()
	{
		if (_source.type == GenericType.Turret || _source.type == GenericType.BaseSkill) 
		{
			return 10+_index*5;
		}
		return 10+_index*5;
	}

	/// <summary>
	/// Turret and BaseSkill sources read the other price table, all others the unit table; _index
	/// must be within the chosen array.
	/// </summary>
	private int _GetUnlockCast()
	{
		if (_source.type == GenericType.Turret || _source.type == GenericType.BaseSkill) 
		{
			return VSConst.driverSlotOtherUnlockMoneyCost[_index];
		}
		return VSConst.driverSlotUnlockMoneyCost[_index];
	}

	/// <summary>
	/// Redraws from _disable and slot state. The background Image is fully transparent except for
	/// an Installed slot, where it is white.
	/// </summary>
	public void SetState()
	{
		if (_disable) 
		{
			iconDriver.enabled = false;
			iconQuality.enabled = false;
			iconLevel.enabled = false;
			GetComponent<Image>().color = new Color(0,0,0,0);
			panelInstall.gameObject.SetActive(false);
			panelLocked.gameObject.SetActive(false);

			panelDisable.SetActive(true);
			return;
		}
		else
		{
			panelDisable.SetActive(false);
		}


		if (_driverSlot.state == VSUnitDriverSlotState.Locked) 
		{
			iconDriver.enabled = false;
			iconQuality.enabled = false;
			iconLevel.enabled = false;
			GetComponent<Image>().color = new Color(0,0,0,0);
			panelInstall.SetActive(false);
			panelLocked.SetActive(true);
			
			// Shows the requirement, not the source's current level.
			textUnlockLevel.text = "Lv."+_GetUnlockLevel();
			textUnlockCast.text = _GetUnlockCast() + " " + CibaLocalization.Get("Money");
		}
		else if (_driverSlot.state == VSUnitDriverSlotState.Empty) 
		{
			iconDriver.enabled = false;
			iconQuality.enabled = false;
			iconLevel.enabled = false;
			GetComponent<Image>().color = new Color(0,0,0,0);
			panelLocked.SetActive(false);
			panelInstall.SetActive(true);
			
			textInstallCast.text = _GetDriverInstallMoneyCost() + " " + CibaLocalization.Get("Money");
			textInstallCastBp.text = _GetDriverInstallBlueprintCost().ToString();
		}
		else 
		{
			panelLocked.SetActive(false);
			panelInstall.SetActive(false);
			iconDriver.enabled = true;
			iconQuality.enabled = true;
			iconLevel.enabled = true;
			GetComponent<Image>().color = Color.white;

			VSDriver driver = VSDriverDefine.Get(_driverSlot.driverName);

			// Sprites are looked up in Resources by driver icon name, by level number (level 3
			// gives "GUI/DriverIcon/3") and by "q" plus quality. Resources.Load returns null for a
			// missing path, which leaves the icon blank.
			string path = "GUI/DriverIcon/"+driver.icon;
			iconDriver.sprite = Resources.Load<Sprite>(path);

			path = "GUI/DriverIcon/"+_driverSlot.level;
			iconLevel.sprite = Resources.Load<Sprite>(path);

			path = "GUI/DriverIcon/q"+driver.quality;
			iconQuality.sprite = Resources.Load<Sprite>(path);
		}
	}

	void Update () 
	{
		if (_disable) 
		{
			return;
		}

		// A text that turned red stays red until both checks pass, because originals are restored
		// only in the canUnlock branch.
		if (_driverSlot.state == VSUnitDriverSlotState.Locked) 
		{
			bool canUnlock = true;
			// check money enough
			if (VSWorldData.account.money < _GetUnlockCast()) 
			{
				textUnlockCast.color = VSConst.uiColorError;
				canUnlock = false;
			}

			// check level enough
			if (_source.levelBase < _GetUnlockLevel()) 
			{
				textUnlockLevel.color = VSConst.uiColorError;
				canUnlock = false;
			}

			if (canUnlock) 
			{
				textUnlockCast.color = _orignTextUnlockCastColor;
				textUnlockLevel.color = _orignTextUnlockLevelColor;
			}
		}
		else if (_driverSlot.state == VSUnitDriverSlotState.Empty) 
		{
			bool requireCan = true;
			// money check
			if (VSWorldData.account.money < _GetDriverInstallMoneyCost()) 
			{
				requireCan = false;
				textInstallCast.color = VSConst.uiColorError;
			}

			// blueprint check
			if (VSWorldData.reserach[_source.genericName] < _GetDriverInstallBlueprintCost()) 
			{
				requireCan = false;
				textInstallCastBp.color = VSConst.uiColorError;
				// The blueprint icon is the first child of the blueprint cost text and is tinted
				// with it.
				textInstallCastBp.transform.GetChild(0).GetComponent<Image>().color = VSConst.uiColorError;
			}

			// Only the install label is grayed when something is missing; all three colors are
			// restored together once both checks pass.
			if (!requireCan) 
			{
				textInstallLabel.color = Color.gray;
			}
			else 
			{
				textInstallCastBp.color = _orginTextInstallCastBpColor;
				textInstallCast.color = _orginTextInstallCastColor;
				textInstallLabel.color = _orginTextInstallLabelColor;
				textInstallCastBp.transform.GetChild(0).GetComponent<Image>().color = _orginTextInstallCastBpColor;
			}
		}
	}

	/// <summary>
	/// Clears _disable, so a cell that was disabled earlier becomes active again, and draws it
	/// right away.
	/// </summary>
	public void Init(VS2GenericSource source, VSDriverSlot driverSlot, Color[] qualityColor, int index)
	{
		_source = source;
		_driverSlot = driverSlot;
		_qualityColor = qualityColor;
		_index = index;
		_disable = false;
		this.SetState();
	}

    /// <summary>
    /// Leaves _source and _driverSlot as they were; the disabled paths in SetState, Update and
    /// OnPointerDown read neither.
    /// </summary>
    public void InitDisable()
    {
        _disable = true;
        this.SetState();
    }
}
