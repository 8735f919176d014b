/*
 * Runs one versus battle scene from setup to result. Awake reads the selected mission to set the
 * time limit, reward base and chest flag. Start then builds both hulls, both buildings, the
 * skills, the per-lane unit lists and the mission events, and Update advances units, lanes,
 * buildings, the enemy AI and the events every frame. Spawn methods place each unit on one of
 * chlCount lanes and on the least crowded of eleven sub-lanes. The winner field lets only the
 * first of GameWin, BaseDestroy or the time-out decide the result, after which _GameStop halts the
 * units and _ShowWin or _ShowLose freeze time, pay rewards and save progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

using UnityEngine.UI;

internal class VS2BattleMain : MonoBehaviour
{
	/// <summary>
	/// Set in _Awake and cleared in OnDestroy, so it is null before the scene initialises and after
	/// it is torn down.
	/// </summary>
	static public VS2BattleMain instance = null;
	
	public CibaModalDialogManager modelCtrl;

	public VS2BattlePlayUI uiPlay = null;

	public VS2BattleWinUI uiWin = null;
	public VS2BattleLoseUI uiLose = null;
	public GameObject uiLoading = null;
	public GameObject uiTutorial = null;
	
	public Color player0Color = Color.cyan;
	public Color enemy1Color = Color.red;

	/// <summary>
	/// Index 0 is the player and 1 the enemy, matching playerId; spawned units target baseHulls[1 -
	/// playerId], the opposing side's hull.
	/// </summary>
	[HideInInspector]
	public BaseHull[] baseHulls = new BaseHull[2];

	public VS2ChannelCapture[] channelCaptures;
	
	public VS2ChannelIndictor[] channelIndictor;

	public VS2PlayerBuilding player0Building = new VS2PlayerBuilding();
	public VS2PlayerBuilding enemy1Building = new VS2PlayerBuilding();

	[HideInInspector]
	public Transform	miscNode = null;

	public BaseSkill	player0Skill = null;
	public BaseSkill	enemy1Skill = null;
	
	public VSItemSkill	player0itemSkill = new VSItemSkill();

	/// <summary>
	/// Set only by _GameStop; once true, Update skips all battle logic and BattleQuit ignores
	/// input.
	/// </summary>
	public bool isGameStop { get; private set; }

	// 戰線ct
	public const int chlCount = 3;

	/// <summary>
	/// Indexed [playerId][channel]; created in Start, then pruned of dead units and re-sorted by y
	/// every Update.
	/// </summary>
	public CibaLinkedList<VSUnitAI>[][] chlUnits = null;
	/// <summary>
	/// Indexed [playerId][channel], each holding eleven SubChlUse slots; Update clears them and
	/// refills them through CalcSubChlUse each frame, and the spawn methods read them through
	/// _SelectLeastUnitSubChl.
	/// </summary>
	public List<SubChlUse>[][] subChlUses = null;

	/// <summary>
	/// Units from CreateUnitOther, one list per side; Update copies each one into chlUnits for the
	/// lane nearest its x position.
	/// </summary>
	public CibaLinkedList<VSUnitAI>[] otherUnits = null;
	
	public VS2UnitCreatedDelegate onUnitCreatedPlayer0;
	public VS2UnitCreatedDelegate onUnitCreatedEnemy1;

	/// <summary>
	/// Indexed by playerId; Start sets the player to 1 and the enemy to the mission's faction.
	/// </summary>
	[UnityEngine.HideInInspector]
	public int[] faction = null;
	
	// 戰鬥結算計數

	[HideInInspector]
	public int moneyBattleGet = 0;
	/// <summary>
	/// At the result these counters are rescaled: a Pirate mission win doubles money, bills,
	/// product points and fragments; an endless loss halves those same four.
	/// </summary>
	[HideInInspector]
	public int partFragmentCountBattleGet = 0;
	[HideInInspector]
	public int partBattleGet = 0;
	[HideInInspector]
	public int partDesignBattleGet = 0;
	[HideInInspector]
	public bool doubleRewardGotton = true;
	[HideInInspector]
	public int billBattleGet = 0;
	[HideInInspector]
	public int productPointBattleGet = 0;
	[HideInInspector]
	public int blueprintBattleGet = 0;
	
	/// <summary>
	/// Computed in _ShowWin from the stars earned for the first time in this win.
	/// </summary>
	[HideInInspector]
	public int passMoney = 0;
	
	/// <summary>
	/// Set in _Awake: always true in endless mode and in mission 0, otherwise true only on a first
	/// clear.
	/// </summary>
	[HideInInspector]
	public bool hasChest = false;

	/// <summary>
	/// Each boss's share of a money pool; computed in Start once bossTotalCount is known.
	/// </summary>
	[HideInInspector]
	public int bossDropMoneyBase = 0;
	/// <summary>
	/// Set in _Awake; the first star pays this amount and each of the other two pays half.
	/// </summary>
	[HideInInspector]
	public int rewardBase = 0;

	/// <summary>
	/// Time limit in seconds: 600 on a boss mission, 480 otherwise.
	/// </summary>
	[HideInInspector]
	public int gameTime = 0;
	/// <summary>
	/// Accumulates scaled frame time, and only while the battle runs unpaused; once it exceeds
	/// gameTime outside the tutorial, the battle is lost.
	/// </summary>
	[HideInInspector]
	public float gameTimer = 0;
	/// <summary>
	/// -1 while undecided, otherwise the playerId of the winner; every result path checks it so the
	/// outcome is decided only once.
	/// </summary>
	[HideInInspector]
	public int winner = -1;
	
	
	// 活動和事件相關=======================
	public Text textErrorMsg = null;
	/// <summary>
	/// Filled in Start from the mission's event list, plus the tutorial event; each gets OnUpdate
	/// every frame and is asked about quest types the switch in _QuestCompleteTest does not handle.
	/// </summary>
	private List<MissionEvent> missionEvents = new List<MissionEvent>();
	
	/// <summary>
	/// Built in Start from the enemy building, enemy skill and the mission's AI preference; Update
	/// calls it once per frame.
	/// </summary>
	[HideInInspector]
	public VS3PlayerAI		enemyAi = null;

	private int _lastCreatePos0 = 0;
	private int _lastCreatePos1 = 0;

	private string	_levelName = string.Empty;
	private int		_levelId = 0;
	
	/// <summary>
	/// Number of bosses now on the field, raised by BossIn and lowered by BossOut; while nonzero
	/// after the 30-second mark, the enemy turret shield stays locked.
	/// </summary>
	private int bossCounter = 0;
	/// <summary>
	/// Sum of GetBossCount over the events started in Start; zero means no boss money is split.
	/// </summary>
	public int bossTotalCount = 0;
	/// <summary>
	/// Raised once per BossOut call; EnemyBossKill is met when it reaches bossTotalCount.
	/// </summary>
	private int bossKillCounter = 0;
	/// <summary>
	/// Set in Start when quest 2 or 3 is EnemyBossKill; Update then shows the kill count in the
	/// quest text.
	/// </summary>
	public bool bossKillMission = false;
	[HideInInspector]
	public bool eventTurretShieldUnlock = false;

	/// <summary>
	/// Static flag, reset at the start of Awake and set when _Awake throws; Update does nothing
	/// while it is true.
	/// </summary>
	public static bool initFail = false;
	
    /// <summary>
    /// Time.timeScale is global and the result screens set it to 0, so it is restored here to keep
    /// the next scene running.
    /// </summary>
    void OnDestroy()
	{
		instance = null;
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// textErrorMsg must be assigned in the scene, since it is cleared before the guarded setup
	/// runs.
	/// </summary>
	void Awake()
	{
		initFail = false;
		textErrorMsg.text = string.Empty;

		// If setup fails, initFail stops Update, the message and stack go both to the log and to
		// the on-screen text, and the exception is rethrown so Unity still reports it.
		try
		{
			_Awake();
		}
		catch(Exception err)
		{
			initFail = true;
			Debug.LogError("VS2BattleMain Awake: " + err.Message + err.StackTrace + "\n********************\n");
			textErrorMsg.text += "VS2BattleMain Awake: " + err.Message + err.StackTrace + "\n********************\n";
			throw err;
		}
	}
	
	// 初始化
    void _Awake()
    {
		// Parent object for the item drop boxes created later by the drop coroutines.
		GameObject miscObj = new GameObject("Misc");
		miscNode = miscObj.transform;

        // instance is assigned before the shared systems start, so anything they reach through
        // VS2BattleMain.instance finds this scene.
        instance = this;
		
		Common.Init(GameState.BattleVS);

		BattleTextPopManager.Init();

		VSMissionDefine.SetDiffcult();
		
		if(modelCtrl.gameObject.activeSelf == false)
		{
			Debug.LogError("the model ctrl is disable");
		}
		
		// Start reads the same setting again and looks up the same mission.
		int missionId = VSSetting.missionSelect;
		VSMissionData.Mission mission = VSMissionDefine.missionData.Get(missionId);

		uiWin.Init(missionId);
		uiLose.Init(missionId);

		// 設定文字
		GameObject.Find("MessageBoxVSQuest/Panel/WinText1").GetComponent<CibaTextLocalize>().Set(0, "QuestType", mission.quest.quest1.ToString(), mission.quest.questParam1.ToString());
		// GameObject.Find only returns active objects, so the quest message box and its text
		// children must be active in the scene at this point.
		GameObject.Find("MessageBoxVSQuest/Panel/WinText2").GetComponent<CibaTextLocalize>().Set(0, "QuestType", mission.quest.quest2.ToString(), mission.quest.questParam2.ToString());
		GameObject.Find("MessageBoxVSQuest/Panel/WinText3").GetComponent<CibaTextLocalize>().Set(0, "QuestType", mission.quest.quest3.ToString(), mission.quest.questParam3.ToString());
		GameObject.Find("MessageBoxVSQuest/Panel/LoseText2").GetComponent<CibaTextLocalize>().Refresh(mission.GetGameTimeInMinute().ToString());
		
		// 顯示讀取中圖示
		uiLoading.SetActive(true);

		// 廣告SDK初始化
		CibaAppTool.AnalyticsInit();
		// Ads are prepared only for non-VIP players; analytics start for everyone.
		if(VSWorldData.info.isVip == false)
		{
			CibaAppTool.AutoAdsInit(null, null, null, null);
			CibaAppTool.AutoAdsPrepareRewardedVideo();
			CibaAppTool.AutoAdsPrepareInterstitial();
		}

		// Update clears and rebuilds this text every frame.
		uiPlay.textQuestInfo.text = string.Empty;

		if(mission.IsBossMission() == true)
		{
			gameTime = 60 * 10;
		}
		else
		{
			gameTime = 60 * 8;
		}

		// Example: in a normal mission that was already passed, firstPass is false, so hasChest is
		// false whatever the chest state is.
		if(VSSetting.isEndlessMode == true)
		{
			rewardBase = VSConst.GetEndlessRewardBase();
			hasChest = true;
		}
		else
		{
			if(missionId == 0)	// 教學關
			{
				rewardBase = VSConst.GetPirateRewardBase(mission.level, VSSetting.IsHard());
				hasChest = true;
			}
			else
			{
				bool firstPass = (VSWorldData.missionPass.IsPass(missionId) == false);
				rewardBase = VSConst.GetMisssionRewardBase(missionId, VSSetting.IsHard());
				// A chest is offered only on the first clear and when the stored chest state for
				// the mission is not 2.
				hasChest = firstPass && VSWorldData.missionPass.GetChest(missionId) != 2;
			}
		}
	}
	
    void Start()
    {
		Time.timeScale = 1.0f;
		
		int missionId = VSSetting.missionSelect;
		VSMissionData.Mission mission = VSMissionDefine.missionData.Get(missionId);
		
		// Example: mission 7 reports "Hard7" with id 107 in hard mode and "7" with id 7 otherwise;
		// mission 0 uses the mission's special name and id 0.
		if(missionId == 0)	// 教學關
		{
			_levelName = mission.missionSpecialName;
			_levelId = 0;
		}
		else
		{
			if(VSSetting.isHard == true)
			{
				_levelName = "Hard" + missionId;
				_levelId = 100 + missionId;
			}
			else
			{
				_levelName = string.Empty + missionId;
				_levelId = missionId;
			}
		}
		
		// Analytics failures are swallowed so that reporting can never stop the battle from being
		// set up.
		try
		{
			if(_levelName == null)
			{
				_levelName = "Unknown";
			}
			CibaAppTool.AnalyticsLevelStart(_levelName, _levelId);
		}
		catch(Exception)
		{
		}

		// 關閉讀取中圖示
		uiLoading.SetActive(false);

		winner = -1;
		
		VSAudioPlayer.StopBGM();
		
		// Index 0 is the player's faction and index 1 the enemy's; it is used for every unit
		// spawned afterwards.
		faction = new int[] { 1, mission.faction };

		// 用的主機
		string unitName = VSWorldData.fleet.baseInfo.unitName + "_Hull";
		
		// Loads the prefab at "SimpleUnit/" plus the fleet's unit name plus "_Hull", and gives the
		// instance that name.
		baseHulls[0] = (UnityEngine.Object.Instantiate(Resources.Load<GameObject>("SimpleUnit/" + unitName)) as GameObject).GetComponent<BaseHull>();
		baseHulls[0].name = unitName;

		VSPlayerUnitInfo tinfo = VSWorldData.fleet.GetTurretInfo(VSWorldData.fleet.turretInUse);

		baseHulls[0].Init(0, faction[0],
						VSWorldData.fleet.baseInfo.unitName, VSWorldData.fleet.baseInfo.level, VSWorldData.fleet.baseInfo.star,
						tinfo.name, tinfo.level, tinfo.star);

		// 敵人主機
		unitName = mission.baseInfo.unitName + "_Hull";

		baseHulls[1] = (UnityEngine.Object.Instantiate(Resources.Load<GameObject>("SimpleUnit/" + unitName)) as GameObject).GetComponent<BaseHull>();
		baseHulls[1].name = unitName;
		
		// The enemy hull and its turret both take the mission's level and star.
		baseHulls[1].Init(1, faction[1],
						mission.baseInfo.unitName, mission.level, mission.star,
						mission.turret, mission.level, mission.star);

		// 單位與技能設定
		for(int i = 0; i < 4; ++i)
		{
			// Slots 0 to 3 of the fleet's in-use units are added in order, and the custom unit is
			// set after them.
			VSPlayerUnitInfo info = VSWorldData.fleet.GetInUseUnitInfo(i);
			player0Building.AddUnitInfo(info);
		}
		player0Building.SetCustomUnit(VSWorldData.fleetInUse.customUnitInUse);

		// In the tutorial the skill is always BaseLaser, but only if the player has some skill in
		// use; in both cases the driver's level bonus is looked up by the in-use skill's name, and
		// the skill is attached to the player's middle base, unitBase[1].
		player0Skill = null;
		if(VSSetting.tutorialBattle == false)
		{
			if(VSWorldData.fleet.skillInUse != string.Empty)
			{
				VSPlayerUnitInfo skillInfo = VSWorldData.fleet.GetSkillInfo(VSWorldData.fleet.skillInUse);
				player0Skill = SkillFactory.Create(skillInfo.name,
				                                  skillInfo.level + VSWorldData.driver.GetLevelUpAddForBaseSkill(VSWorldData.fleet.skillInUse), skillInfo.star, 
				                                  baseHulls[0].unitBase[1], baseHulls[0].unitBase[1].GetComponent<Part>()) as BaseSkill;
				player0Skill.playerId = 0;
			}
		}
		else
		{
			if(VSWorldData.fleet.skillInUse != string.Empty)
			{
				VSPlayerUnitInfo skillInfo = VSWorldData.fleet.GetSkillInfo("BaseLaser");
				player0Skill = SkillFactory.Create(skillInfo.name,
				                                  skillInfo.level + VSWorldData.driver.GetLevelUpAddForBaseSkill(VSWorldData.fleet.skillInUse), skillInfo.star, 
				                                  baseHulls[0].unitBase[1], baseHulls[0].unitBase[1].GetComponent<Part>()) as BaseSkill;
				player0Skill.playerId = 0;
			}
		}

		// The tutorial gives the player a different start than a normal battle and zeroes the last
		// two arguments.
		if(VSSetting.tutorialBattle == false)
		{
			player0Building.Init(0, 6, 0.7f, 10, 0.35f, player0Skill);
		}
		else
		{
			player0Building.Init(0, 20, 0.7f, 0, 0, player0Skill);
		}
		
		// The enemy gets exactly the mission's first three unit entries.
		enemy1Building.AddUnitInfo(mission.units[0]);
		enemy1Building.AddUnitInfo(mission.units[1]);
		enemy1Building.AddUnitInfo(mission.units[2]);

		int pbInit = mission.build.initPoint;
		float pbRecover = mission.build.pointRecoverSpeed;
		float psrs = 0.25f;

		if(mission.skill != string.Empty)
		{
			enemy1Skill = SkillFactory.Create(mission.skill, mission.level, mission.star, 
				                                 baseHulls[1].unitBase[1], baseHulls[1].unitBase[1].mainFrame.GetComponent<Part>()) as BaseSkill;
			enemy1Skill.playerId = 1;
		}
		else
		{
			enemy1Skill = null;
		}

		// In the tutorial the enemy building starts with zero points and zero recovery.
		if(VSSetting.tutorialBattle == false)
		{
			enemy1Building.Init(1, pbInit, pbRecover, 0, psrs, enemy1Skill, mission.build.rocoverScaleOnBoss);
		}
		else
		{
			enemy1Building.Init(1, 0, 0, 0, 0, enemy1Skill, mission.build.rocoverScaleOnBoss);
		}

		otherUnits = new CibaLinkedList<VSUnitAI>[2];
		otherUnits[0] = new CibaLinkedList<VSUnitAI>();
		otherUnits[1] = new CibaLinkedList<VSUnitAI>();

		// Every lane list is created up front, so Update and the spawn methods can index
		// [playerId][channel] without null checks.
		chlUnits = new CibaLinkedList<VSUnitAI>[2][];
		chlUnits[0] = new CibaLinkedList<VSUnitAI>[chlCount];
		chlUnits[1] = new CibaLinkedList<VSUnitAI>[chlCount];

		for(int i = 0; i < chlCount; ++i)
		{
			chlUnits[0][i] = new CibaLinkedList<VSUnitAI>();
			chlUnits[1][i] = new CibaLinkedList<VSUnitAI>();
		}

		subChlUses = new List<SubChlUse>[2][];
		subChlUses[0] = new List<SubChlUse>[chlCount];
		subChlUses[1] = new List<SubChlUse>[chlCount];

		for(int i = 0; i < chlCount; ++i)
		{
			subChlUses[0][i] = new List<SubChlUse>();
			subChlUses[1][i] = new List<SubChlUse>();

			// Eleven sub-lanes per lane; a spawn in sub-lane k is placed at lane x − 300 + 60·k,
			// so sub-lane 0 sits 300 left of the lane centre, 5 sits on the centre and 10 sits 300
			// right.
			for(int j = 0; j < 11; ++j)
			{
				subChlUses[0][i].Add(new SubChlUse());
				subChlUses[1][i].Add(new SubChlUse());
			}
		}

		enemyAi = new VS3PlayerAI(enemy1Building, enemy1Skill, mission.aiPerference);



		doubleRewardGotton = true;
		VSItemDropper.Init();

		// Reset before the events add their boss counts.
		bossTotalCount = 0;

		// 事件
		if(mission.eventList != string.Empty)
		{
			// Entries are separated by ';' and fields by ','. A '*' prefix runs the event only
			// outside hard mode, '!' only in hard mode, and no prefix always. For example
			// "*Name,a,b" outside hard mode creates type Name and passes "Name,a,b" to OnStart.
			string[] events = mission.eventList.Split(';');
			foreach(string evt in events)
			{
				// Empty entries, such as the one after a trailing ';', are skipped.
				if(evt == string.Empty)
				{
					continue;
				}
				
				if(evt[0] == '*')	// 非困難模式事件
				{
					if(VSSetting.isHard == false)
					{
						string eventParamStr = evt.Substring(1);
				
						string[] eventParams = eventParamStr.Split(new char[] {','});
						// The first field must name a MissionEvent type that Type.GetType can
						// resolve; the event is started before its boss count is added.
						MissionEvent me = Activator.CreateInstance(Type.GetType(eventParams[0])) as MissionEvent;
						me.OnStart(mission, eventParamStr);
						missionEvents.Add(me);
						
						bossTotalCount += me.GetBossCount();
					}
				}
				else if(evt[0] == '!')	// 困難模式事件
				{
					if(VSSetting.isHard == true)
					{
						string eventParamStr = evt.Substring(1);
						
						string[] eventParams = eventParamStr.Split(new char[] {','});
						MissionEvent me = Activator.CreateInstance(Type.GetType(eventParams[0])) as MissionEvent;
						me.OnStart(mission, eventParamStr);
						missionEvents.Add(me);
						
						bossTotalCount += me.GetBossCount();
					}
				}
				else	// 一般事件
				{
					string eventParamStr = evt;
					
					string[] eventParams = eventParamStr.Split(new char[] {','});
					MissionEvent me = Activator.CreateInstance(Type.GetType(eventParams[0])) as MissionEvent;
					me.OnStart(mission, eventParamStr);
					missionEvents.Add(me);
					
					bossTotalCount += me.GetBossCount();
				}
			}
		}
		
		// Example: a mission reward base of 1000 gives 1500, which is split over 3 bosses as 500
		// each; with no bosses the split is skipped, so there is no division by zero.
		if(bossTotalCount > 0)
		{
			bossDropMoneyBase = (int)((float)VSConst.GetMisssionRewardBase(missionId, VSSetting.isHard) * 1.5f);
			bossDropMoneyBase /= bossTotalCount;
		}

		// Each tech bonus is its per-level value times the player's tech level, for example 0.1 ×
		// 3 = 0.3 added to the recovery speed.
		int techBuildpointRecoveradd = VSWorldData.tech.GetTech(VSTechType.CommonBuildPointRecoverAdd);
		VSTech vstBpra = VSTechDefine.Get(VSTechType.CommonBuildPointRecoverAdd);
		float bpra = (float)vstBpra.value * (float)techBuildpointRecoveradd;
		player0Building.techRecoverSpeedAdd = bpra;

		int techSkillpointRecoveradd = VSWorldData.tech.GetTech(VSTechType.CommonSkillPointRecoverAdd);
		VSTech vstSpra = VSTechDefine.Get(VSTechType.CommonSkillPointRecoverAdd);
		float spra = (float)vstSpra.value * (float)techSkillpointRecoveradd;
		player0Building.techSkillRecoverSpeedAdd = spra;

		int techBuildpointInit = VSWorldData.tech.GetTech(VSTechType.CommonBuildPointInit);
		VSTech vstBpi = VSTechDefine.Get(VSTechType.CommonBuildPointInit);
		float bpi = (float)vstBpi.value * (float)techBuildpointInit;
		// Added after player0Building.Init, so these starting points stack on whatever Init left
		// in point; the fraction is truncated.
		player0Building.point += (int)bpi;
		
		VSGlobalBattle.ApplyTech();

		// The item skill is attached to the player's middle base and gets the same driver level
		// bonus as the main skill.
		player0itemSkill.Init(baseHulls[0].unitBase[1], VSWorldData.driver.GetLevelUpAddForBaseSkill(VSWorldData.fleet.skillInUse));
		
		uiPlay.Init(player0Building, player0Skill, faction[0]);

		moneyBattleGet = 0;
		
		if(mission.quest.quest2 == QuestType.EnemyBossKill || mission.quest.quest3 == QuestType.EnemyBossKill)
		{
			bossKillMission = true;
		}

		// The tutorial halts lane captures and item drops, shows its opening dialog, and routes
		// unit creation, skill casts and item drops to METutorial.
		if(VSSetting.tutorialBattle == true)
		{
			VSDialogStage dialog = VSDialog.Find(VSDialogCondition.BattleTutorial);
			if(dialog != null)
			{
				CibaModalDialog modal = CibaModalDialogManager.Show("MessageBoxVSDialog");
				modal.GetComponent<VSMsgBoxDialog>().Init(dialog, uiTutorial);
				
				VSAudioPlayer.PlayBGM(1, true);
			}
			
			for(int i = 0; i < channelCaptures.Length; ++i)
			{
				channelCaptures[i].start = false;
			}
			VSItemDropper.start = false;
			VSItemDropper.dropNext = 0;
			
			// METutorial is added to missionEvents so that Update ticks it like any other event;
			// its hooks are attached before OnStart runs.
			METutorial me = new METutorial();
			onUnitCreatedPlayer0 += me.VS2UnitCreated;
			player0Skill.onCastNotify += me.VSBaseSkillCast;
			VSItemDropper.onItemDrop = me.VSItemDrop;
			VSItemDropper.onItemGet = me.VSItemGet;
			
			missionEvents.Add(me);
			me.OnStart(mission, string.Empty);
		}
		else
		{
			// Outside the tutorial, the quest box appears first, and the mission's battle dialog,
			// if there is one, opens only after it closes with Ok.
			System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback> exitCallback
					= new System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();

			exitCallback.Add(ModalDialogExitCode.Ok, delegate() {
				VSDialogStage dialog = VSDialog.Find(VSDialogCondition.Battle, missionId);
				if(dialog != null)
				{
					CibaModalDialog modal = CibaModalDialogManager.Show("MessageBoxVSDialog");
					modal.GetComponent<VSMsgBoxDialog>().Init(dialog, uiTutorial);
				}
			});
			
			CibaModalDialogManager.ShowOld("MessageBoxVSQuest", exitCallback);
			
			// Missions 10, 20, 30 and so on play track 2; every other mission plays track 1.
			if(missionId % 10 == 0 && missionId != 0)
			{
				VSAudioPlayer.PlayBGM(2, true);
			}
			else
			{
				VSAudioPlayer.PlayBGM(1, true);
			}
			
			for(int i = 0; i < channelCaptures.Length; ++i)
			{
				channelCaptures[i].start = true;
			}
			VSItemDropper.start = true;
		}

		SimpleUnitTurret.ClearSkillPointGetCounter();
    }

	/// <summary>
	/// Spawns a unit that is not tied to a lane; it targets the opposing hull's middle base, and
	/// Update assigns it to lanes by position.
	/// </summary>
	public VSUnitAI CreateUnitOther(int playerId, string name, int level, int star, Type ai)
	{
		SimpleUnit su = UnitManager.CreateSimpleUnit(playerId, name, level, star, faction[playerId]);
		VSUnitAI vsUnitAI = su.gameObject.GetComponent(ai) as VSUnitAI;
		
		// An AI component already on the object is reset with Reinit; otherwise one of the
		// requested type is added and given Init.
		if(vsUnitAI == null)
		{
			vsUnitAI = su.gameObject.AddComponent(ai) as VSUnitAI;
			vsUnitAI.Init(baseHulls[1 - playerId].unitBase[1], playerId);
		}
		else
		{
			vsUnitAI.Reinit(baseHulls[1 - playerId].unitBase[1], playerId);
		}
		// Marked as entered at once, so Update drops it from the lists as soon as its unit becomes
		// invalid; lane spawns start with the flag false.
		vsUnitAI.isEntered = true;
		otherUnits[playerId].AddLast(vsUnitAI);
		
		su.Valid();
		return vsUnitAI;
	}
	
	/// <summary>
	/// Spawns the player's custom unit on a lane, in the least crowded sub-lane searched outward
	/// from the centre, with its AI type taken from the unit config.
	/// </summary>
	public CustomUnit CreateCustomUnit(int playerId, int customUnitId, int channel, float offsetY = 0)
	{
		int customSubChl = 5;
		int chl = _SelectLeastUnitSubChl(subChlUses[playerId][channel], customSubChl);

		// Example: if the least-used sub-lane is 7, the unit spawns at lane x − 300 + 420, which
		// is 120 right of the lane centre.
		float start = VSConst.battleVSmoveChannelPosX[channel] - 300.0f;
		start += chl * 60;

		CustomUnit cu = UnitManager.CreateCustomUnit(0, customUnitId, faction[playerId]);
		
		// The player spawns below the field facing up and the enemy above it facing down; offsetY
		// pushes the spawn further back on either side.
		if(playerId == 0)
		{
			cu.ResetPosition(new Vector3(start, -VSConst.battleVSStartPosY - offsetY, 0), Vector3.up);
		}
		else
		{
			cu.ResetPosition(new Vector3(start, VSConst.battleVSStartPosY + offsetY, 0), Vector3.down);
		}
		Type aiType = Type.GetType(VSUnitConfigDefine.Get(cu.unitName).ai);
		VSUnitAI vsUnitAI = cu.gameObject.GetComponent(aiType) as VSUnitAI;
		
		if(vsUnitAI == null)
		{
			vsUnitAI = cu.gameObject.AddComponent(aiType) as VSUnitAI;
			vsUnitAI.Init(baseHulls[1 - playerId].unitBase[channel], playerId, channel);
		}
		else
		{
			vsUnitAI.Reinit(baseHulls[1 - playerId].unitBase[channel], playerId, channel);
		}
		vsUnitAI.PushCmd(3, 0);		// 一開始先哨戒
		vsUnitAI.PushCmd(0, 0);
		
		vsUnitAI.isEntered = false;
		
		chlUnits[playerId][channel].AddLast(vsUnitAI);
		
		// The creation callback fires only for player 0's units; enemy boss spawns use
		// onUnitCreatedEnemy1 instead.
		if(onUnitCreatedPlayer0 != null && playerId == 0)
		{
			onUnitCreatedPlayer0(cu, channel);
		}
		
		return cu;
	}

	/// <summary>
	/// Spawns a unit from its info on a lane, either at the lane centre or in a sub-lane picked by
	/// occupancy.
	/// </summary>
	public Unit CreateUnit(int playerId, VSPlayerUnitInfo info, int channel, float offsetY = 0, bool center = false)
	{
		string name = info.name;
		SimpleUnit su = UnitManager.CreateSimpleUnit(playerId, name, info.level, info.star, faction[playerId]);

		float start = 0;
		if(center == false)
		{
			// VeryLarge and Huge units start their search at the centre sub-lane 5; all others
			// start from a random one.
			int prio = -1;
			if(su.unitSize == UnitSize.VeryLarge || su.unitSize == UnitSize.Huge)
			{
				prio = 5;
			}
			
			int chl = _SelectLeastUnitSubChl(subChlUses[playerId][channel], prio);
			
			start = VSConst.battleVSmoveChannelPosX[channel] - 300.0f;
			start += chl * 60;
		}
		else
		{
			start = VSConst.battleVSmoveChannelPosX[channel];
		}
		
		if(playerId == 0)
		{
			su.ResetPosition(new Vector3(start, -VSConst.battleVSStartPosY - offsetY, 0), Vector3.up);
		}
		else
		{
			su.ResetPosition(new Vector3(start, VSConst.battleVSStartPosY + offsetY, 0), Vector3.down);
		}
		Type aiType = Type.GetType(VSUnitConfigDefine.Get(name).ai);
		VSUnitAI vsUnitAI = su.gameObject.GetComponent(aiType) as VSUnitAI;
		
		if(vsUnitAI == null)
		{
			vsUnitAI = su.gameObject.AddComponent(aiType) as VSUnitAI;
			vsUnitAI.Init(baseHulls[1 - playerId].unitBase[channel], playerId, channel);
		}
		else
		{
			vsUnitAI.Reinit(baseHulls[1 - playerId].unitBase[channel], playerId, channel);
		}
		vsUnitAI.PushCmd(3, 0);		// 一開始先哨戒
		vsUnitAI.PushCmd(0, 0);
		
		vsUnitAI.isEntered = false;

		if(playerId == 1)	// 己方單位不會掉落
		{
			su.gameObject.AddComponent<VSItemDropper>();
		}
		
		chlUnits[playerId][channel].AddLast(vsUnitAI);
		
		if(onUnitCreatedPlayer0 != null && playerId == 0)
		{
			onUnitCreatedPlayer0(su, channel);
		}
		
		return su;
	}

	
	
	/// <summary>
	/// Walks outward from priorPos and returns the unlocked sub-lane with the lowest count. With 11
	/// slots and priorPos 5 the order is 5,4,6,3,7,2,8,1,9,0,10.
	/// </summary>
	protected int _SelectLeastUnitSubChl(List<SubChlUse> subChlUses, int priorPos)
	{
		int selectChl = -1;
		int minCount = 999999;
		
		if(priorPos == -1)
		{
			priorPos = CibaRandom.Range(0, subChlUses.Count);
		}
		
		int ud = 1;
		int next = priorPos;
		for(int i = 0; i < subChlUses.Count; ++i)
		{
			// Adding ±i on alternate steps gives priorPos, −1, +1, −2, +2 and so on; positions
			// past either end wrap once, for example 9 + 2 = 11 becomes 0.
			next += ud * i;
			ud *= -1;
			
			if(next < 0)
			{
				next += subChlUses.Count;
			}
			if(next > subChlUses.Count - 1)
			{
				next -= subChlUses.Count;
			}

			// The comparison is strict, so on a tie the sub-lane visited first, the one nearer
			// priorPos, is kept.
			if(subChlUses[next].locked == false && subChlUses[next].count < minCount)
			{
				selectChl = next;
				minCount = subChlUses[next].count;
			}
		}
		
		// If every sub-lane is locked, a random one is used anyway.
		if(selectChl == -1)
		{
			selectChl = CibaRandom.Range(0, subChlUses.Count);
		}
		
		return selectChl;
	}

	/// <summary>
	/// Spawns an enemy boss at the centre of lane `way`, ignoring sub-lanes, 25 units further back
	/// than normal spawns and at z 0.5, and always lets it drop items.
	/// </summary>
	public Unit CreateUnitBossEnemy1(VSPlayerUnitInfo info, int way, float xoffset = 0, float yOffset = 0)
	{
		int playerId = 1;
		string name = info.name;
		SimpleUnit su = UnitManager.CreateSimpleUnit(false, name, info.level, info.star, faction[playerId]);
		
		float start = VSConst.battleVSmoveChannelPosX[way];
		
		if(playerId == 0)
		{
			su.ResetPosition(new Vector3(start + xoffset, -VSConst.battleVSStartPosY - 25 - yOffset, 0.5f), Vector3.up);
		}
		else
		{
			su.ResetPosition(new Vector3(start + xoffset, VSConst.battleVSStartPosY + 25 + yOffset, 0.5f), Vector3.down);
		}
		Type aiType = Type.GetType(VSUnitConfigDefine.Get(name).ai);
		VSUnitAI vsUnitAI = su.gameObject.GetComponent(aiType) as VSUnitAI;
		
		if(vsUnitAI == null)
		{
			vsUnitAI = su.gameObject.AddComponent(aiType) as VSUnitAI;
			vsUnitAI.Init(baseHulls[1 - playerId].unitBase[way], playerId, way);
		}
		else
		{
			vsUnitAI.Reinit(baseHulls[1 - playerId].unitBase[way], playerId, way);
		}
		vsUnitAI.PushCmd(3, 0);		// 一開始先哨戒
		vsUnitAI.PushCmd(0, 0);
		vsUnitAI.isEntered = false;

		su.gameObject.AddComponent<VSItemDropper>();

		chlUnits[playerId][way].AddLast(vsUnitAI);
		
		if(onUnitCreatedEnemy1 != null)
		{
			onUnitCreatedEnemy1(su, way);
		}
		
		return su;
	}
	
	/// <summary>
	/// Returns the index of the lane centre closest to x; on a tie the lower index wins, because
	/// the comparison is strict.
	/// </summary>
	int _CheckNearestChannel(float x)
	{
		int way = 0;
		float min = 99999;
		
		for(int i = 0; i < VSConst.battleVSmoveChannelPosX.Length; ++i)
		{
			if(Mathf.Abs(x - VSConst.battleVSmoveChannelPosX[i]) < min)
			{
				way = i;
				min = Mathf.Abs(x - VSConst.battleVSmoveChannelPosX[i]);
			}
		}
		
		return way;
	}

	/// <summary>
	/// Opens the quit dialog from the Escape or Home key; it does nothing once the battle has
	/// stopped.
	/// </summary>
	public void BattleQuit()
	{
		VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1.0f);
		
		if(isGameStop == true)
		{
			return;
		}
		
		if(VSSetting.tutorialBattle == true)
		{
			System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback> exitCallback
				= new System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
			
			// Cancel leaves the tutorial for the main menu and marks it as played; Ok restarts the
			// tutorial battle as mission 0.
			exitCallback.Add(ModalDialogExitCode.Cancel, delegate() {
				VSLoadingPanel.Load("VSMainMenu");
				VSAudioPlayer.ResetBGM();
				
				if(VSSetting.tutorialBattle == true)
				{
					VSSetting.tutorialBattle = false;
					VSGameSetting.instance.firstPlay = false;
					VSGameSetting.Save();
				}
			});
			
			exitCallback.Add(ModalDialogExitCode.Ok, delegate() {
				VSSetting.tutorialBattle = true;
				VSSetting.missionSelect = 0;
				VSAudioPlayer.ResetBGM();
				VSLoadingPanel.Load("VSBattle");
			});
			
			CibaModalDialogManager.ShowOld("MessageBoxTutorialQuit", exitCallback);
		}
		else
		{
			if(VSWorldData.info.isVip == false)
			{
				int mission = VSSetting.missionSelect;
				// Interstitial ads are shown to non-VIP players from mission 20 on, in endless
				// mode and in mission 0.
				if(mission >= 20 || VSSetting.isEndlessMode == true || mission == 0)	// 編號20以後顯示間隙型廣告
				{
					CibaAppTool.AutoAdsShowInterstitial();
				}
			}
			
			System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback> exitCallback
				= new System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
			
			// Cancel quits the whole application; Ok counts as a failed level and returns to the
			// endless screen or the world map.
			exitCallback.Add(ModalDialogExitCode.Cancel, delegate() {
				Application.Quit();
			});
			
			exitCallback.Add(ModalDialogExitCode.Ok, delegate() {
				CibaAppTool.AnalyticsLevelFail(_levelName, _levelId);
				
				VSAudioPlayer.ResetBGM();
				VSLoadingPanel.Load(VSSetting.isEndlessMode ? "VSEndless" : "VSWorldMap");
				
				if(VSSetting.tutorialBattle == true)
				{
					VSSetting.tutorialBattle = false;
					VSGameSetting.instance.firstPlay = false;
					VSGameSetting.Save();
				}
			});
			
			CibaModalDialogManager.ShowOld("MessageBoxQuitBattle", exitCallback);
		}
	}

	/// <summary>
	/// Order each frame: unit manager, quit key, skills, timer, lane bookkeeping per side,
	/// buildings, enemy AI, quest text, events, then the time-out and shield checks.
	/// </summary>
	void Update()
	{
		if(initFail == true)
		{
			return;
		}

		if(Common.pause == true)
		{
			return;
		}
		
		// Runs before the isGameStop check, so units keep being updated after the result, while
		// the battle logic below is skipped.
		UnitManager.Update();
		
		if(Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Home))
		{
			BattleQuit();
			return;
		}
		
		if(isGameStop == true)
		{
			return;
		}
		
		if(player0Skill != null)
		{
			player0Skill.OnUpdate();
		}

		if(enemy1Skill != null)
		{
			enemy1Skill.OnUpdate();
		}

		// Scaled time, so it stands still while timeScale is 0.
		gameTimer += Time.deltaTime;

		for(int playerId = 0; playerId < 2; ++playerId)
		{
			CibaLinkedList<VSUnitAI> otherUnitList = otherUnits[playerId];
			
			System.Collections.Generic.LinkedListNode<VSUnitAI> node = otherUnitList.First;
			while(node != null)
			{
				System.Collections.Generic.LinkedListNode<VSUnitAI> next = node.Next;

				// A unit is removed once it is gone, or once it has entered and its unit is no
				// longer valid.
				if(node.Value == null || (node.Value.isEntered == true && node.Value.unit.isValid == false))
				{
					otherUnitList.Remove(node);
				}
				else
				{
					// The unit is added to its new lane's list here; the old lane drops it in the
					// channel pass below, where its stored channel no longer matches.
					int newChl = _CheckNearestChannel(node.Value.unit.transform.position.x);
					if(node.Value.channel != newChl)
					{
						node.Value.channel = newChl;
						chlUnits[playerId][newChl].AddLast(node.Value);
					}
				}
				
				node = next;
			}

			for(int i = 0; i < chlCount; ++i)
			{
				CibaLinkedList<VSUnitAI> thisChannelUnits = chlUnits[playerId][i];
				List<SubChlUse> myChlUses = subChlUses[playerId][i];

				// Sub-lane use is rebuilt from scratch every frame from the units still on the
				// lane.
				myChlUses.ForEach(delegate(SubChlUse u) {
					u.Clear();
				});

				System.Collections.Generic.LinkedListNode<VSUnitAI> chlNode = thisChannelUnits.First;
				while(chlNode != null)
				{
					System.Collections.Generic.LinkedListNode<VSUnitAI> next = chlNode.Next;
					
					if(chlNode.Value == null || (chlNode.Value.isEntered == true && chlNode.Value.unit.isValid == false))
					{
						thisChannelUnits.Remove(chlNode);
					}
					else if(chlNode.Value.isOtherUnit == true && chlNode.Value.channel != i)
					{
						// Removes an "other" unit's stale entry from a lane it has moved away
						// from.
						thisChannelUnits.Remove(chlNode);
					}
					else
					{
						chlNode.Value.CalcSubChlUse(subChlUses[playerId][i]);
					}
					
					chlNode = next;
				}

				// Enemy lists are sorted by ascending y and player lists by descending y, so each
				// list runs from the unit nearest the opposing spawn side to the one nearest its
				// own.
				if(playerId == 1)
				{
					thisChannelUnits.Sort(delegate(VSUnitAI a, VSUnitAI b) {
						if(a.unit.position.y > b.unit.position.y)
							return 1;
						else
							return -1;
					});
				}
				else
				{
					thisChannelUnits.Sort(delegate(VSUnitAI a, VSUnitAI b) {
						if(a.unit.position.y < b.unit.position.y)
							return 1;
						else
							return -1;
					});
				}
			}
		}
		
		// Buildings and the enemy AI run after the lane lists are current for this frame.
		player0Building.Update();
		enemy1Building.Update();

		enemyAi.Update();

		// Cleared every frame, then the boss line is appended when bossKillMission is set.
		uiPlay.textQuestInfo.text = string.Empty;

		if(bossKillMission == true)
		{
			uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("EventBossKillCount", bossKillCounter, bossTotalCount);
		}

		missionEvents.ForEach(delegate(MissionEvent e) {
			e.OnUpdate();
		});

		// 檢查時間是否到
		if(VSSetting.tutorialBattle == false && gameTimer > gameTime && winner < 0)
		{
			// A time-out is a loss for the player, and the lose screen is shown at once, without
			// the 1.2-second delay used when a base is destroyed.
			winner = 1;
			_GameStop();
			_ShowLose();
		}

		// 預設護盾為解鎖
		if(VSSetting.tutorialBattle == false && gameTimer > 30)
		{
			// Reapplied every frame after 30 seconds outside the tutorial, so the player's turret
			// shield unlocks from then on and the enemy's follows the boss and event state.
			bool turretshieldunlocked = true;
			baseHulls[0].LockTurretShield(false);

			// The enemy turrets lose their shield too, unless a boss has come in or an event has set
			// eventTurretShieldUnlock: then it stays on (locked, invincible), and so does the base.
			if( bossCounter == 0 && eventTurretShieldUnlock == false ) {
				turretshieldunlocked = false;
			}

			if( !turretshieldunlocked ){ //沒有炮塔護盾
				baseHulls[1].LockTurretShield(false);
			} else { //有炮塔護盾
				baseHulls[1].LockTurretShield(true);
			}


		}
	}
	
	// 遊戲停止
	void _GameStop()
	{
		// Every unit with a VSUnitAI has its queued commands cleared and gets command 2; the flag
		// makes Update skip battle logic from now on.
		isGameStop = true;
		
		foreach(Unit u in UnitManager.allUnits)
		{
			if(u != null && u.GetComponent<VSUnitAI>() == true)
			{
				u.GetComponent<VSUnitAI>().ClearCmd();
				u.GetComponent<VSUnitAI>().PushCmd(2, 0);
			}
		}
	}

	/// <summary>
	/// Shows a tutorial dialog after a 1.75-second scaled-time delay; as in ShowTutorial, nothing
	/// happens outside the tutorial battle.
	/// </summary>
	public void ShowTutorialDelay(VSDialogCondition condition)
	{
		StartCoroutine(_ShowTutorialDelay(condition));
	}

	IEnumerator _ShowTutorialDelay(VSDialogCondition condition)
	{
		yield return new WaitForSeconds(1.75f);
		ShowTutorial(condition);
	}

	// 在戰鬥中喚出教學視窗
	public void ShowTutorial(VSDialogCondition condition)
	{
		if(VSSetting.tutorialBattle == false)
		{
			return;
		}
		
		VSDialogStage dialog = VSDialog.Find(condition);
		if(dialog != null)
		{
			CibaModalDialog modal = CibaModalDialogManager.Show("MessageBoxVSDialog");
			modal.GetComponent<VSMsgBoxDialog>().Init(dialog, uiTutorial);
		}
	}

	// 遊戲勝利
	// playerId 贏的玩家Id
	public void GameWin(int playerId = 0)
	{
		if(winner < 0) // 確保獲勝程式只會執跑一次
		{
			// winner is set before the losing hull is destroyed, so any later BaseDestroy leaves
			// this result alone.
			winner = playerId;
			
			baseHulls[1 - playerId].SetDestroy();
			_GameStop();
			// The win screen follows after 1.2 seconds of scaled time.
			Invoke("_ShowWin", 1.2f);
		}
	}
	
	// 顯示遊戲獲勝
	// 1.2秒後顯示
	void _ShowWin()
	{
		// Freezes the battle; OnDestroy restores the time scale when the scene is left.
		Time.timeScale = 0;

		int mission = VSSetting.missionSelect;
		if(VSWorldData.info.isVip == false && VSSetting.tutorialBattle == false)
		{
			if(mission >= 20 || VSSetting.isEndlessMode == true || mission == 0)	// 編號20以後顯示間隙型廣告
			{
				CibaAppTool.AutoAdsShowInterstitial();
			}
		}
		
		CibaAppTool.AnalyticsLevelFinish(_levelName, _levelId);
		
		VSAudioPlayer.PlayBGM(3, false);
		
		// The tutorial path marks the tutorial as played, offers a return to the main menu and
		// returns before any reward or star logic.
		if(VSSetting.tutorialBattle == true)
		{
			VSSetting.tutorialBattle = false;
			VSGameSetting.instance.firstPlay = false;
			VSGameSetting.Save();
			
			VSDialogStage dialog = VSDialog.Find(VSDialogCondition.BattleTutorialOver);
			if(dialog != null)
			{
				System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback> exitCallback
						= new System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
				
				exitCallback.Add(ModalDialogExitCode.Ok, delegate() {
					uiLoading.SetActive(true);
					UnityEngine.SceneManagement.SceneManager.LoadScene("VSMainMenu");
				});
				
				GameObject dialogObj = CibaModalDialogManager.ShowOld("MessageBoxVSDialog", exitCallback);
				dialogObj.GetComponent<VSMsgBoxDialog>().Init(dialog, uiTutorial);
			}
			
			return;
		}
		
		// Capped before the Pirate doubling, so the most a Pirate mission win can keep is 6000.
		if(moneyBattleGet > 3000)
		{
			moneyBattleGet = 3000;
		}
		
		VSMissionData.Mission mission2 = VSMissionDefine.missionData.Get(mission);
		
		bool[] starsHave = VSWorldData.missionPass.GetStarBool(mission);
		bool[] starsGot = new bool[3];
		bool award = false;
		
		// Star one is always earned because the battle was won; stars two and three depend on
		// quests 2 and 3.
		starsGot[0] = true;
		starsGot[1] = _QuestCompleteTest(mission2.quest.quest2, mission2.quest.questParam2);
		starsGot[2] = _QuestCompleteTest(mission2.quest.quest3, mission2.quest.questParam3);
		
		// Only stars not held before pay out. Example: rewardBase 1000, with star one already held
		// and stars two and three new, gives 500 + 500 = 1000; odd bases round down, so 101 gives
		// 50 per bonus star.
		passMoney = 0;
		if(starsHave[0] == false && starsGot[0] == true)
		{
			award = true;
			passMoney += rewardBase;
		}
		
		if(starsHave[1] == false && starsGot[1] == true)
		{
			award = true;
			passMoney += rewardBase / 2;
		}
		
		if(starsHave[2] == false && starsGot[2] == true)
		{
			award = true;
			passMoney += rewardBase / 2;
		}
		
		if(VSSetting.isEndlessMode == false && mission2.missionSpecialName == "Pirate")
		{
			moneyBattleGet *= 2;
			billBattleGet *= 2;
			productPointBattleGet *= 2;
			partFragmentCountBattleGet *= 2;
		}
		
		uiWin.Show(starsGot, starsHave);
		
		// Endless wins start a new endless run; otherwise stars are saved only when a new one was
		// earned, and mission 0 generates three new random missions at the fleet's base level.
		if(VSSetting.isEndlessMode == true)
		{
			VSWorldData.endless.New();
		}
		else
		{
			if(award == true)
			{
				VSWorldData.missionPass.SetStar(mission, starsGot);
				VSWorldData.missionPass.Save();
			}

			if(mission == 0)
			{
				VSMissionDefine.missionData.CreateRandom(3, VSWorldData.fleet.baseInfo.level);
			}
		}
	}
	
	/// <summary>
	/// Checks one quest against the battle state at the win; types the switch does not cover are
	/// passed to the mission events, and any one event returning true is enough.
	/// </summary>
	bool _QuestCompleteTest(QuestType questType, int param)
	{
		switch(questType)
		{
		case QuestType.DestroyBase:
			return true;
		case QuestType.MerchantPass:
			return true;
		case QuestType.MerchantAttack:
			return true;
		case QuestType.FiveMinutesLive:
			return true;
		case QuestType.TurretLive:
			// Counts the player's three bases whose turret exists and is alive.
			int count = 0;
			for(int i = 0; i < 3; ++i)
			{
				if(baseHulls[0].unitBase[i].turret != null && baseHulls[0].unitBase[i].turret.isAlive == true)
				{
					count++;
				}
			}
			return (count >= param);
		case QuestType.EnemyTurretKill:
			int count2 = 0;
			for(int i = 0; i < 3; ++i)
			{
				// An enemy turret counts as killed when it is missing or no longer valid.
				if(baseHulls[1].unitBase[i].turret == null || baseHulls[1].unitBase[i].turret.isValid == false)
				{
					count2++;
				}
			}
			return (count2 >= param);
		case QuestType.EnemyBossKill:
			// With no bosses in the mission, 0 >= 0 makes this pass.
			return (bossKillCounter >= bossTotalCount);
		case QuestType.TurretNoDamaged:
			// Only live player turrets at or above full hp count.
			int count3 = 0;
			for(int i = 0; i < 3; ++i)
			{
				if(baseHulls[0].unitBase[i].turret != null && baseHulls[0].unitBase[i].turret.isAlive == true)
				{
					if(baseHulls[0].unitBase[i].turret.curHp >= baseHulls[0].unitBase[i].turret.hp)
					{
						count3++;
					}
				}
			}
			return (count3 >= param);
		case QuestType.WinInTime:
			// The timer is truncated, so 300.9 seconds still passes and 301 fails.
			return ((int)gameTimer <= 5 * 60);
		default:
			foreach(MissionEvent e in missionEvents)
			{
				if(e.QuestCompleteTest(questType, param))
				{
					return true;
				}
			}
			return false;
		}
	}
	
	// 這個才是真正用來顯示遊戲失敗視窗的
	// 1.2秒後顯示
	void _ShowLose()
	{
		// Shows the loss after freezing time. The tutorial returns to the main menu, endless mode
		// caps and halves all four counters before paying money, and a normal mission caps and
		// halves only the money. Example: 5000 becomes 3000, then 1500.
		Time.timeScale = 0;
		
		int mission = VSSetting.missionSelect;
		if(VSWorldData.info.isVip == false && VSSetting.tutorialBattle == false)
		{
			if(mission >= 20 || VSSetting.isEndlessMode == true || mission == 0)	// 編號20以後顯示間隙型廣告
			{
				CibaAppTool.AutoAdsShowInterstitial();
			}
		}
		
		CibaAppTool.AnalyticsLevelFail(_levelName, _levelId);
		
		VSAudioPlayer.PlayBGM(4, false);
		
		if(VSSetting.tutorialBattle == true)
		{
			VSSetting.tutorialBattle = false;
			VSGameSetting.instance.firstPlay = false;
			VSGameSetting.Save();
			
			VSDialogStage dialog = VSDialog.Find(VSDialogCondition.BattleTutorialOver);
			if(dialog != null)
			{
				System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback> exitCallback
						= new System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
				
				exitCallback.Add(ModalDialogExitCode.Ok, delegate() {
					instance.uiLoading.SetActive(true);
					UnityEngine.SceneManagement.SceneManager.LoadScene("VSMainMenu");
				});
				
				GameObject dialogObj = CibaModalDialogManager.ShowOld("MessageBoxVSDialog", exitCallback);
				dialogObj.GetComponent<VSMsgBoxDialog>().Init(dialog, uiTutorial);
			}
		}
		else if(VSSetting.isEndlessMode == true)
		{
			if(moneyBattleGet > 3000)
			{
				moneyBattleGet = 3000;
			}
			moneyBattleGet /= 2;
			billBattleGet /= 2;
			productPointBattleGet /= 2;
			partFragmentCountBattleGet /= 2;
			
			VSWorldData.endless.Lose();
			VSWorldData.info.AddMoney(moneyBattleGet);
			uiLose.Show();
		}
		else
		{
			if(moneyBattleGet > 3000)
			{
				moneyBattleGet = 3000;
			}
			moneyBattleGet /= 2;
			
			VSWorldData.info.AddMoney(moneyBattleGet);
			uiLose.Show();
		}
	}

	// 顯示遊戲輸了
	// playerId 輸掉的玩家Id
	public void BaseDestroy(int playerId)
	{
		// playerId is the side whose base was destroyed: 0 means the player lost. Units are halted
		// even when a result already exists, but winner keeps the first result.
		_GameStop();
		
		if(playerId == 0) // 贏家的玩家id
		{
			if(winner < 0)
			{
				winner = 1;
				Invoke("_ShowLose", 1.2f);
			}
		}
		else
		{
			if(winner < 0)
			{
				winner = 0;
				Invoke("_ShowWin", 1.2f);
			}
		}
	}
	
	public void CreateItemDrop(Vector3 pos, VSItemType itemType = VSItemType.None, int value = 0)
	{
		// The drop box appears after one second of scaled time; a drop still pending when a result
		// freezes time does not appear.
		StartCoroutine(_CreateItemDrop(pos, itemType, value));
	}

	public void CreateItemDropDouble(Vector3 pos)
	{
		StartCoroutine(_CreateItemDropDouble(pos));
	}
	
	IEnumerator _CreateItemDrop(Vector3 pos, VSItemType itemType, int value)
	{
		yield return new WaitForSeconds(1.0f);
		
		// The box is loaded from Resources, placed at pos and parented under the Misc node created
		// in _Awake.
		GameObject go = Instantiate(Resources.Load("Misc/ItemDropBox") as GameObject);
		go.GetComponent<VSItem>().Init(itemType, value);
		go.transform.parent = miscNode;
		go.transform.position = pos;
	}

	IEnumerator _CreateItemDropDouble(Vector3 pos)
	{
		yield return new WaitForSeconds(1.0f);
		
		GameObject go = Instantiate(Resources.Load("Misc/ItemDropBox") as GameObject);
		go.GetComponent<VSItem>().Init(VSItemType.DoubleReward, 0);
		go.transform.parent = miscNode;
		go.transform.position = pos;
	}
	

	// 計算戰場上的BOSS數量
	public void BossIn()
	{
		// The boss dialog appears only when the count rises from 0, so a second boss arriving
		// while one is alive shows nothing.
		if(bossCounter == 0)
		{
			VSDialogStage dialog = VSDialog.Find(VSDialogCondition.BattleBossIn, VSSetting.missionSelect);
			if(dialog != null)
			{
				CibaModalDialog modal = CibaModalDialogManager.Show("MessageBoxVSDialog");
				modal.GetComponent<VSMsgBoxDialog>().Init(dialog, uiTutorial);
			}
		}
		bossCounter++;
	}
	
	public void BossOut()
	{
		// Every BossOut call also counts as a boss kill toward EnemyBossKill.
		bossCounter--;
		bossKillCounter++;
	}
}
