/*
 * Represents one unit in the unit-pick dialog. Awake grabs the attached source; Init loads the
 * icon from Resources, wires the click and fills the source from the player fleet; UpdateState
 * decides whether the unit is locked, in use or free. A click on a free unit broadcasts it through
 * VSFleetUIEvent.onItemChange and closes the dialog with OK.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSUnitPickButton : MonoBehaviour
{

    public Image imageIcon;
    public Image imageLock;
    public Image imageInUse;
    public Text textLevel;

    private string unitName;
    /// <summary>
    /// Starts false, so clicks are ignored until UpdateState finds the unit owned and not in use.
    /// </summary>
    private bool enableClick;
    private VSGenericSource source;

    void Awake()
    {
        this.source = GetComponent<VSGenericSource>();
    }

    public void Init(string unitName)
    {
        this.unitName = unitName;
        var spriteName = "GUI/UnitIcon/" + unitName;
        // The icon sprite is loaded by unit name from Resources/GUI/UnitIcon.
        imageIcon.sprite = Resources.Load<Sprite>(spriteName);

        // The listener is added on each Init call, so Init should run once per button.
        GetComponent<Button>().onClick.AddListener(this.OnClick);
        this.source.PrepareFromPlayerFleet(GenericType.Unit, unitName);
    }

    public void OnClick()
    {
        if (!this.enableClick)
        {
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        // Broadcast before the dialog closes, so the item panel shows the picked unit.
        VSFleetUIEvent.onItemChange(this.source);
        CibaModalDialogManager.Exit(ModalDialogExitCode.OK);
    }

    public void UpdateState()
    {
        var unitInfo = VSWorldData.fleet.GetUnitInfo(this.unitName);
        if (unitInfo != null)
        {
            this.textLevel.text = "Lv." + unitInfo.level;
            this.imageLock.gameObject.SetActive(false);
            // An owned unit already in use stays visible but marked, and can't be picked again.
            if (VSWorldData.fleet.IsInUse(this.unitName))
            {
                this.enableClick = false;
                this.imageInUse.gameObject.SetActive(true);
            }
            else
            {
                this.enableClick = true;
                this.imageInUse.gameObject.SetActive(false);
            }
        }
        else
        {
            // With no fleet info the unit counts as locked: no level text, lock shown, clicks off.
            this.imageLock.gameObject.SetActive(true);
            this.imageInUse.gameObject.SetActive(false);
            this.textLevel.text = string.Empty;
            this.enableClick = false;
        }

    }

}
