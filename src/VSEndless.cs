/*
 * Runs the endless-mode hub scene. Awake initialises shared services, and ads only for non-VIP
 * players. Start plays music, decides whether jumping is unavailable, spawns a decorative flight
 * of ships and shows a first-visit dialog once. Update flies each ship toward its paired
 * destination; when all have arrived, they are destroyed and a new formation is built. The button
 * handlers load other scenes, and the static instance lets other components, such as the jump
 * button, read isJump.
 */
using System.Collections.Generic;
using UnityEngine;

public class VSEndless : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static VSEndless instance;    
    public GameObject loadingShow;
    /// <summary>
    /// True exactly when OnClickJumpOver would refuse to jump, since the two tests are
    /// complementary.
    /// </summary>
    public bool isJump = false;

    void Awake()
    {
        instance = this;
        CibaNetworkTime.Init();
        Common.Init(GameState.Endless);
        if (VSWorldData.info.isVip == false)
        {
            CibaAppTool.AutoAdsInit();
            CibaAppTool.AutoAdsPrepareRewardedVideo();
        }
        ShopMain.Init();
    }
    // Use this for initialization
    void Start()
    {
        loadingShow.SetActive(false);        
        VSAudioPlayer.PlayBGM(5, true);
        // For example, with bestLevel 50, level 30 sets isJump (30 >= 30), while level 29 still
        // allows a jump.
        if (VSWorldData.endless.levelId >= VSWorldData.endless.bestLevel - 20)
        {
            isJump = true;
        }
        BuildUnit();

        // The flag is cleared and saved even when no dialog stage is found, so this runs only on
        // the first visit.
        if (VSWorldData.endless.isFirstIn == true)
        {
            VSDialogStage stage = VSDialog.Find(VSDialogCondition.EndlessStart);
            if (stage != null)
            {
                GameObject go = CibaModalDialogManager.ShowOld("MessageBoxVSDialog");
                go.GetComponent<VSMsgBoxDialog>().Init(stage);
            }
            VSWorldData.endless.isFirstIn = false;
            VSWorldData.endless.Save();
        }
    }
    
    void OnDestroy()
    {
        instance = null;
    }

    public void OnClickReturn()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1);
        VSSetting.isEndlessMode = false;
        VSLoadingPanel.Load("VSMainMenu");
    }
    public void OnClickStartGame()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1);        
        VSLoadingPanel.Load("VSFleet");
    }
    public void OnClickJumpOver()
    {
        // Reloading VSEndless rebuilds the hub from the state JumpOver leaves behind.
        if (VSWorldData.endless.levelId < VSWorldData.endless.bestLevel - 20)
        {
            VSWorldData.endless.JumpOver();
            VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1);
            VSLoadingPanel.Load("VSEndless");
        }
    }

    /// <summary>
    /// Parallel lists: index i pairs a unit with its destination. BuildUnit adds to both together,
    /// and Update clears both together.
    /// </summary>
    List<Unit> _units = new List<Unit>();
    List<Vector3> _unitsDest = new List<Vector3>();
    // Update is called once per frame
    void Update()
    {
        VSWorldData.TimeRefresh();
        // Ships fly from x 1600 toward -1600, so any ship more than 0.1 right of its target x
        // keeps the current wave alive.
        bool isEnd = true;
        for (int i = 0; i < _units.Count; i++)
        {
            _units[i].mainFrame.flameCtrl.Start(0);
            _units[i].MoveTo(_unitsDest[i]);
            if (_units[i].transform.position.x > _unitsDest[i].x + 0.1f)
            {
                isEnd = false;
            }
        }
        if (isEnd == true)
        {
            for (int i = 0; i < _units.Count; i++)
            {
                DestroyObject(_units[i].gameObject);
            }
            _units.Clear();
            _unitsDest.Clear();
            BuildUnit();
        }
    }
    /// <summary>
    /// Picks one of mission.units[0..2] (the integer Random.Range excludes 3) and, at even odds, a
    /// three-ship or four-ship formation. Each ship gets the same offset at its start near (1600,
    /// 900) and its destination near (-1600, 900), so the shape holds in flight.
    /// </summary>
    internal void BuildUnit()
    {
        var mission = VSWorldData.endless.mission;
        int centerY = 900;
        int[] centerX = { 1600, -1600 };
        int rndUnit = Random.Range(0, 3);
        if (Random.Range(0, 2) == 0)
        {
            //三角
            Vector3[] list = { Vector3.zero, CibaMath.AngleToDir(45) * 200, CibaMath.AngleToDir(-45) * 200 };
            for (int i = 0; i < list.Length; i++)
            {
                // Ships are shrunk to 0.8 scale, slowed to 0.8 speed and tinted grey to read as
                // background.
                var unit = UnitManager.CreateSimpleUnit(true, mission.units[rndUnit].name, type: 1, PlayerId: 0, faction: mission.faction);
                unit.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                unit.transform.position = new Vector3(centerX[0], centerY, 0) + list[i];
                unit.transform.up = Vector3.up;
                unit.engine.moveSpeed *= 0.8f;
                unit.mainFrame.flameCtrl.Start(0);
                unit.GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.6f, 0.6f, 1);
                _units.Add(unit);
                _unitsDest.Add(new Vector3(centerX[1], centerY, 1) + list[i]);
            }
        }
        else
        {
            //四角
            Vector3[] list = { Vector3.zero, CibaMath.AngleToDir(Random.Range(40, 80)) * 250, CibaMath.AngleToDir(Random.Range(190, 260)) * 250, CibaMath.AngleToDir(Random.Range(-40, -80)) * 250 };
            // The four-ship shape is a centre ship plus three ships at radius 250, at random
            // angles within three separate ranges.
            for (int i = 0; i < list.Length; i++)
            {
                var unit = UnitManager.CreateSimpleUnit(true, mission.units[rndUnit].name, type: 1, PlayerId: 0, faction: mission.faction);
                unit.transform.localScale = new Vector3(0.8f, 0.8f, 1);
                unit.transform.position = new Vector3(centerX[0], centerY, 0) + list[i];
                unit.transform.up = Vector3.up;
                unit.engine.moveSpeed *= 0.8f;
                unit.mainFrame.flameCtrl.Start(0);
                unit.GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.6f, 0.6f, 1);
                _units.Add(unit);
                _unitsDest.Add(new Vector3(centerX[1], centerY, 1) + list[i]);
            }
        }
    }
}
