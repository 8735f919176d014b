/*
 * Drives one mission marker on the world map. The name of its parent object picks the mission, and
 * from saved progress the code fills in the labels, stars, chests and settlement flags, then turns
 * taps into popups or a mission start. Awake builds the click effects, Start calls Reload, and
 * Update plays the settlement flip. The pointer handlers filter out long presses and drags before
 * OnPointerUp routes the tap. For a normal mission the path runs ShowBattleInfo, the Confirm
 * callback _StartMission, then _DelayStart one second later, which stores the selection and loads
 * the fleet scene. Parent names Home, HardModeFlag, EndlessFlag or any name starting with Pirate
 * mark special icons; any other parent name must parse as an integer mission id.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class VSMissionIcon : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Sprite starOn;
    public Sprite starOff;

    /// <summary>
    /// Reload fills the three star slots from the children Star0 to Star2 under MissionInfo.
    /// </summary>
    SpriteRenderer[] star = new SpriteRenderer[3];
    
    public GameObject clickEffctType;
    public CircleCollider2D effectCenter;
    public CircleCollider2D effectCenter2;

    public VSChestIcon chestL;
    public VSChestIcon chestR;

    public GameObject goSettlement;
    public GameObject goSettlementFlagL;
    public GameObject goSettlementFlagR;
    public GameObject goMissionInfo;

    /// <summary>
    /// Reload sets _locked when the mission has no star record. OnPointerUp then shows a locked
    /// message instead of continuing.
    /// </summary>
    private bool _locked;
    TextMesh missionName;
    TextMesh missionNumber;
    TextMesh misssonState;
    AsyncOperation m_Async = null;

    /// <summary>
    /// clickTimer counts up in Update only once a press has begun. OnPointerUp reads it to reject
    /// presses held longer than 0.5 s.
    /// </summary>
    bool clickStart;
    float clickTimer;

    /// <summary>
    /// Set by Reload for the mission id. It turns on the flip animation in Update and sends taps to
    /// the settlement dialog instead of the battle info box.
    /// </summary>
    bool isSettlment;
    float settlementIconTimer;


    VSMissionClickEffect clickEffect;
    VSMissionClickEffect clickEffect2;

    void Awake()
    {
        // One effect is made under effectCenter and a second under effectCenter2 if that is
        // assigned. The radius is scaled by 1.1 so the ring is a little larger than the collider:
        // a radius of 100 becomes 110, a scale of 110/256. Both effects stay hidden until
        // _StartMission calls Show.
        GameObject effectObject = Instantiate(clickEffctType);
        effectObject.transform.SetParent(effectCenter.transform);
        clickEffect = effectObject.GetComponent<VSMissionClickEffect>().Init(effectCenter.radius * 1.1f, effectCenter.offset);
        if (effectCenter2 != null)
        {
            GameObject effectObject2 = Instantiate(clickEffctType);
            effectObject2.transform.SetParent(effectCenter2.transform);
            clickEffect2 = effectObject2.GetComponent<VSMissionClickEffect>().Init(effectCenter2.radius * 1.1f, effectCenter2.offset);
        }
        settlementIconTimer = 0;
    }

    public void Reload()
    {
        // The parent's name is the key for every later branch and for the mission id.
        string levelName = transform.parent.name;

        // The labels and stars are found by fixed child paths. If a child is renamed, Find returns
        // null and the GetComponent call that follows throws.
        missionName = transform.Find("MissionInfo").Find("Name").GetComponent<TextMesh>();
        missionNumber = transform.Find("MissionInfo").Find("Number").GetComponent<TextMesh>();
        misssonState = transform.Find("MissionInfo").Find("State").GetComponent<TextMesh>();
        star[0] = transform.Find("MissionInfo").Find("Star0").GetComponent<SpriteRenderer>();
        star[1] = transform.Find("MissionInfo").Find("Star1").GetComponent<SpriteRenderer>();
        star[2] = transform.Find("MissionInfo").Find("Star2").GetComponent<SpriteRenderer>();

        missionNumber.text = string.Empty;
        // Special icons hide the settlement visuals, stars and chests, show a localized scene
        // name, and return before the integer parse below.
        if (levelName == "Home" || levelName == "HardModeFlag" || levelName.StartsWith("Pirate") || levelName == "EndlessFlag")
        {
            goSettlementFlagL.SetActive(false);
            goSettlementFlagR.SetActive(false);
            goSettlement.SetActive(false);

            missionName.text = CibaLocalization.GetScene(levelName);
            misssonState.text = string.Empty;
            star[0].gameObject.SetActive(false);
            star[1].gameObject.SetActive(false);
            star[2].gameObject.SetActive(false);
            if (levelName == "EndlessFlag")
            {
                // The endless flag and its parent are shown only while endless mode is open.
                if (VSConst.IsEndlessModeOpen())
                {
                    transform.parent.gameObject.SetActive(true);
                    gameObject.SetActive(true);
                }
                else
                {
                    transform.parent.gameObject.SetActive(false);
                    gameObject.SetActive(false);
                }
            }
            if (levelName == "HardModeFlag")
            {
				// The hard-mode flag is visible only while not in hard mode, so it disappears once
				// the player switches.
				if (!VSSetting.IsHard()) {
					transform.parent.gameObject.SetActive(true);
					gameObject.SetActive(true);
                }
                else
                {
                    transform.parent.gameObject.SetActive(false);
                    gameObject.SetActive(false);
                }
            }
            if (levelName.StartsWith("Pirate"))
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).GetComponent<tk2dSprite>() != null)
                    {
                    }
                }
            }
            chestL.gameObject.SetActive(false);
            chestR.gameObject.SetActive(false);
            return;
        }

        // int.Parse throws FormatException on a non-numeric name, so any new special icon name has
        // to be added to the check above.
        int missionId = int.Parse(levelName);
        VSMissionData.Mission missionData = VSMissionDefine.missionData.Get(missionId);

        VSMissionPassData.Pass passData = VSWorldData.missionPass.GetPassData(missionId, -1);

        string starCode = passData.star;
        int starCount = passData.GetStarCount();

        int chestNum = passData.chest;
        // Only a chest value of 1 shows a chest. It goes on the side opposite the icon's x: an
        // icon right of zero gets the left chest, and any other icon gets the right chest.
        if (chestNum == 1)
        {       
            if (transform.position.x > 0)
            {
                chestL.gameObject.SetActive(true);
                chestL.Init(missionId, VSSetting.isHard);
                chestR.gameObject.SetActive(false);
            }
            else
            {
                chestR.gameObject.SetActive(true);
                chestR.Init(missionId, VSSetting.isHard);
                chestL.gameObject.SetActive(false);
            }
        }
        else
        {
            chestL.gameObject.SetActive(false);
            chestR.gameObject.SetActive(false);
        }

        // An empty star code means the mission is locked: no stars, and the state text reads
        // Locked.
        if (starCode == string.Empty)
        {
            _locked = true;
            misssonState.text = CibaLocalization.GetScene("Locked");
            star[0].gameObject.SetActive(false);
            star[1].gameObject.SetActive(false);
            star[2].gameObject.SetActive(false);
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<tk2dSprite>() != null)
                {
                }
            }
        }
        else
        {
            _locked = false;
            star[0].gameObject.SetActive(true);
            star[1].gameObject.SetActive(true);
            star[2].gameObject.SetActive(true);

            misssonState.text = string.Empty;
            if (starCount == 0)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).GetComponent<tk2dSprite>() != null)
                    {
                    }
                }
            }
            else
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).GetComponent<tk2dSprite>() != null)
                    {
                    }
                }
            }
            // The first starCount slots get starOn and the rest get starOff; a count of 2 lights
            // Star0 and Star1 and dims Star2. The count is expected to be from 0 to 3.
            int index;
            for (index = 0; index < starCount; index++)
            {
                star[index].sprite = starOn;
            }
            for (; index < 3; index++)
            {
                star[index].sprite = starOff;
            }
        }
       
        // Any '1' in the star code shows the parent's HumanUnit model in place of AlienUnit;
        // otherwise the alien model shows. A model child that is missing is skipped.
        if (starCode.Contains("1"))
        {
            Transform alienModel = transform.parent.Find("AlienUnit");
            if(alienModel != null)
            {
                alienModel.gameObject.SetActive(false);
            }

            Transform humanModel = transform.parent.Find("HumanUnit");
            if(humanModel != null)
            {
                humanModel.gameObject.SetActive(true);
            }
        }
        else
        {
            Transform alienModel = transform.parent.Find("AlienUnit");
            if (alienModel != null)
            {
                alienModel.gameObject.SetActive(true);
            }

            Transform humanModel = transform.parent.Find("HumanUnit");
            if (humanModel != null)
            {
                humanModel.gameObject.SetActive(false);
            }
        }

        // Settlement flags follow the same left/right rule as the chests. A non-settlement icon
        // hides all three settlement objects.
        isSettlment = VSWorldData.settlement.IsSettlement(missionId);
        if (isSettlment)
        {
            if (transform.position.x > 0)
            {
                goSettlementFlagL.SetActive(true);
                goSettlementFlagR.SetActive(false);
            }
            else
            {
                goSettlementFlagL.SetActive(false);
                goSettlementFlagR.SetActive(true);
            }
            goSettlement.SetActive(true);
        }
        else
        {
            goSettlementFlagL.SetActive(false);
            goSettlementFlagR.SetActive(false);
            goSettlement.SetActive(false);
        }

        // These angles reset the flip: the mission info faces the viewer and the settlement panel
        // is edge-on at 90 degrees.
        goMissionInfo.transform.eulerAngles = new Vector3(0, 0, 0);
        goSettlement.transform.eulerAngles = new Vector3(0, 90, 0);
        missionName.text = string.Format("<size=54>{0}{1}-{2}</size>\n{3}", CibaLocalization.GetScene("Mission"), ((missionId - 1) / 10) + 1, ((missionId - 1) % 10) + 1, _locked ? "???" : CibaLocalization.GetScene("M"+missionId));
        // The id is split into chapter and stage by tens. Id 23 gives (22/10)+1 = 3 and (22%10)+1
        // = 3, so "3 - 3"; id 10 gives "1 - 10" and id 11 gives "2 - 1".
        missionNumber.text = string.Format("{0} - {1}", ((missionId - 1) / 10) + 1, ((missionId - 1) % 10) + 1);
        // The name label's final text is the localized title followed by a newline.
        missionName.text = string.Format("{0}\n",  CibaLocalization.GetScene("M" + missionId));
    }

    public void Start()
    {
        Reload();
    }

    private void OnDestroy()
    {
    }

    private void Update()
    {
        // While paused, the timers and the flip freeze.
        if (Common.pause) { return; }

        if (clickStart)
        {
            clickTimer += Time.deltaTime;
        }

        // The flip repeats every 10 s. From 0 to 4.5 s the info shows. From 4.5 to 5 the info
        // turns from 0 to 90 degrees, and from 5 to 5.5 the settlement panel turns from 90 to 0.
        // The panel shows until 9, turns back to 90 by 9.5, and the info returns to 0 by 10. At
        // any moment at most one face is off edge-on; for example, at 4.75 s v = 0.5 and the info
        // is at 45 degrees.
        if (isSettlment)
        {
            settlementIconTimer += Time.deltaTime;
            if (settlementIconTimer > 10)
            {
                // Subtracting 10, rather than setting zero, keeps the overshoot, so the cycle does
                // not drift with frame length.
                settlementIconTimer -= 10;
            }

            if (settlementIconTimer < 4.5f)
            {
                goMissionInfo.transform.eulerAngles = new Vector3(0, 0, 0);
                goSettlement.transform.eulerAngles = new Vector3(0, 90, 0);
            }
            else if (settlementIconTimer < 5)
            {
                goSettlement.transform.eulerAngles = new Vector3(0, 90, 0);
                float v = (settlementIconTimer - 4.5f) / 0.5f;
                goMissionInfo.transform.eulerAngles = new Vector3(0, v * 90, 0);
            }
            else if (settlementIconTimer < 5.5f)
            {
                goMissionInfo.transform.eulerAngles = new Vector3(0, 90, 0);
                float v = 1 - (settlementIconTimer - 5) / 0.5f;
                goSettlement.transform.eulerAngles = new Vector3(0, 90 * v, 0);
            }
            else if (settlementIconTimer < 9)
            {
                goMissionInfo.transform.eulerAngles = new Vector3(0, 90, 0);
                goSettlement.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else if (settlementIconTimer < 9.5f)
            {
                goMissionInfo.transform.eulerAngles = new Vector3(0, 90, 0);
                float v = (settlementIconTimer - 9) / 0.5f;
                goSettlement.transform.eulerAngles = new Vector3(0, 90 * v, 0);
            }
            else if (settlementIconTimer < 10)
            {
                goSettlement.transform.eulerAngles = new Vector3(0, 90, 0);
                float v = 1 - (settlementIconTimer - 9.5f) / 0.5f;
                goMissionInfo.transform.eulerAngles = new Vector3(0, 90 * v, 0);
            }
        }
    }

    IEnumerator LoadScene(string levelName)
    {
        // The AsyncOperation is kept in m_Async, and the coroutine waits until loading completes.
        m_Async = SceneManager.LoadSceneAsync(levelName);
        yield return m_Async;
    }

    public void OnPointerDown(PointerEventData data)
    {

        clickStart = true;
        clickTimer = 0;
    }

    public void OnPointerUp(PointerEventData data)
    {
        string levelName = transform.parent.name;
        if (clickTimer > 0.5f)
        {
            return;
        }

        // A release more than 12 pixels from the press point counts as a drag; 144 is 12 squared.
        if ((data.position - data.pressPosition).sqrMagnitude > 12 * 12)
        {
            return;
        }

        if (_locked)
        {
            CibaPopupFixWindow.ShowMsg(CibaLocalization.GetScene("LockedOnClick"), data.position);
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }

        if (levelName == "Home" || levelName == "HardModeFlag" || levelName == "EndlessFlag")
        {
            if (levelName == "Home")
            {
                CibaPopupFixWindow.ShowMsg(CibaLocalization.GetScene("HomeDescOnClick"), data.position);
                VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            }
            else if (levelName == "HardModeFlag")
            {
                // Hard mode unlocks once mission 40 has at least one star.
                if (VSWorldData.missionPass.GetStarCount(40) > 0)
                {
                    VSSetting.SetHardMode(true);
                    VSWorldMapMain.instance.ui.ShowSwitchHardMode();
                    VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
                }
                else
                {
                    CibaPopupFixWindow.ShowMsg(CibaLocalization.GetScene("HardModeFlagOnClick"), data.position);
                    VSAudioPlayer.PlayOneShot(VSAudio.UIError);
                }
            }
            else if(levelName == "EndlessFlag")
            {
                if (VSConst.IsEndlessModeOpen())
                {
                    VSLoadingPanel.Load("VSEndless");
                }
                else
                {
                    VSAudioPlayer.PlayOneShot(VSAudio.UIError);
                }
            }
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);

        int missionId;
        // Pirate icons use mission id 0.
        if(levelName.StartsWith("Pirate"))
        {
            missionId = 0;
        }
        else
        {
            missionId = int.Parse(levelName);
        }

        if(isSettlment)
        {
            var cb = new System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback>()
            {
                { ModalDialogExitCode.Okay, new ModalDialogExitCallback(VSWorldMapMenuPanel.instance.ShowWorldMapObjects) }
            };
            // Map objects are hidden only when a dialog object actually comes back, since that
            // dialog's Okay callback is what shows them again.
            GameObject go = CibaModalDialogManager.ShowOld("MessageBoxSettlement", cb);
            if (go)
            {
                VSWorldMapMenuPanel.instance.HideWorldMapObjects();
                VSSettlementPanel settlment = go.GetComponent<VSSettlementPanel>();
                settlment.Init(true, this);
            }
        }
        else
        {
            ShowBattleInfo();
        }
    }

    /// <summary>
    /// Builds the battle info dialog's callbacks. For a positive id that has a story stage for
    /// entering the mission, Confirm first shows that story dialog, whose Okay starts the mission.
    /// Otherwise Confirm starts the mission at once. Cancel does nothing.
    /// </summary>
    public void ShowBattleInfo()
    {
        string levelName = transform.parent.name;
        int missionId;
        if (levelName.StartsWith("Pirate"))
        {
            missionId = 0;
        }
        else
        {
            missionId = int.Parse(levelName);
        }
        var cb = new System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        VSDialogStage foundDialogStage = null;
        if (missionId > 0)
        {
            // Id 0 for a pirate icon skips the story lookup.
            if ((foundDialogStage = VSDialog.Find(VSDialogCondition.WorldMapMissionEnter, missionId)) != null)
            {
                cb.Add(ModalDialogExitCode.Confirm,
                    () =>
                    {
                        var cb2 = new System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback>()
                        {
                            {ModalDialogExitCode.Okay, new ModalDialogExitCallback( _StartMission)}
                        };
                        GameObject go2 = CibaModalDialogManager.ShowOld("MessageBoxVSDialog", cb2);
                        go2.GetComponent<VSMsgBoxDialog>().Init(foundDialogStage, null);
                        return;
                    }
                    );
            }
        }
        // Dictionary.Add throws on a duplicate key, so the direct start is added only when no
        // story callback took the Confirm key.
        if (!(foundDialogStage != null))
        {
            cb.Add(ModalDialogExitCode.Confirm, new ModalDialogExitCallback(_StartMission));
        }
        cb.Add(ModalDialogExitCode.Cancel, new ModalDialogExitCallback(this._CancelMission));
        GameObject go = CibaModalDialogManager.ShowOld("MessageBoxBattleInfo", cb);
        // The second argument is 2 for id 0 and 1 for any other id.
        go.GetComponent<VSMsgBoxBattleInfo>().Init(missionId, missionId == 0 ? 2 : 1);
    }

    void _CancelMission()
    {
    }

    void _DelayStart()
    {
        // The id is worked out from the parent name again, because a delayed call carries no
        // arguments.
        string levelName = transform.parent.name;
        int missionId;
        if (levelName.StartsWith("Pirate"))
        {
            missionId = 0;
        }
        else
        {
            missionId = int.Parse(levelName);
        }
        VSSetting.missionSelect = missionId;
        // All world data is saved before the scene changes, so the selection and progress carry
        // over to the fleet scene.
        VSWorldData.SaveAll();
        VSLoadingPanel.Load("VSFleet");
    }

    void _StartMission()
    {
        // Clearing the endless flag makes the fleet scene run a normal mission.
        VSSetting.isEndlessMode = false;

        clickEffect.Show();
        if (clickEffect2 != null)
            clickEffect2.Show();
        VSWorldMapMain.instance.playerUnitHelper.MoveTo(effectCenter.transform.position, effectCenter.radius);
        // The load starts one second later, by which time the effect's 1 s fade-in has finished.
        DG.Tweening.DOVirtual.DelayedCall(1.0f, _DelayStart);
        VSWorldMapCamera.instance.lockMove = false;
        VSWorldMapMain.instance.ui.panelMask.SetActive(true);
        
    }
}
