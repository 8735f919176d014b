using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The tutorial battle of a first launch, a mission battle and its settlement.
public class BattleTests
{
	static VS2BattleMain Battle { get { return VS2BattleMain.instance; } }

	static long SavedMoney(string saveDir)
	{
		using (Play p = new Play("VSMainMenu", saveDir))
		{
			p.Wait(1);
			return VSWorldData.account.money;
		}
	}

	static int Fragments()
	{
		return System.Enum.GetValues(typeof(PartFragmentType)).Cast<PartFragmentType>().Where(t => t != PartFragmentType.__Count).Sum(t => VSWorldData.partFragment.Get(t));
	}

	// A mission from the fleet screen of a save past the tutorial, its quest box answered, the mission's
	// data changed first when a change is given.
	static Play StartMission(int missionId = 1, System.Action<VSMissionData.Mission> change = null)
	{
		VSSetting.tutorialBattle = false;
		VSSetting.isEndlessMode = false;
		Play p = new Play("VSFleet");
		// The battle's waves and fights draw on Random: a fixed seed plays the same battle every run.
		Random.InitState(1);
		p.Wait(1);
		if (change != null)
			change(VSMissionDefine.missionData.Get(missionId));
		VSSetting.missionSelect = missionId;
		p.Do("VSFleetMain.OnClickStart").Wait(3);
		Assert.Equal("VSBattle", p.Scene);
		Assert.True(CibaModalDialogManager.IsInShown("MessageBoxVSQuest"));
		p.Do("CibaModalDialog.OnClickExit Ok").Wait(0.5f);
		for (int i = 0; i < 10 && CibaModalDialogManager.IsInShown("MessageBoxVSDialog"); i++)
			p.Do("VSMsgBoxDialog.OnClickNext").Wait(0.5f);
		return p;
	}

	// What the tutorial step (METutorial._state) asks for, through the battle screen's handlers.
	static int TutorialStep()
	{
		object events = typeof(VS2BattleMain).GetField("missionEvents", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Battle);
		METutorial me = ((System.Collections.IEnumerable)events).OfType<METutorial>().First();
		return (int)typeof(METutorial).GetField("_state", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(me);
	}

	[Fact]
	public void FirstLaunchTutorialBattleEndsInTheMainMenu()
	{
		using (Play p = new Play())
		{
			Random.InitState(1);
			p.Wait(2).Do("VSMsgBoxStory.OnClickSkip").Wait(3);
			Assert.Equal("VSBattle", p.Scene);
			Assert.True(VSSetting.tutorialBattle);
			int step = 0;
			for (int i = 0; i < 120 && p.Scene == "VSBattle"; i++)
			{
				for (int k = 0; k < 10 && CibaModalDialogManager.IsInShown("MessageBoxVSDialog"); k++)
					p.Do("VSMsgBoxDialog.OnClickNext");
				switch (step = TutorialStep())
				{
					case 0:
					// The item step waits for an enemy to die and drop an item: ships are sent to kill one.
					case 9: p.Do("VS2BattlePlayUI.OnClickUnit 0", "VS2BattlePlayUI.OnClickChannel " + (i % 3)); break;
					case 3: p.Do("VS2BattlePlayUI.OnClickUnit 2", "VS2BattlePlayUI.OnClickChannel 1"); break;
					case 6: p.Do("VS2BattlePlayUI.OnClickSkill", "VS2BattlePlayUI.OnClickChannel 1"); break;
					case 10: foreach (VSItem item in Object.FindObjectsOfType<VSItem>()) item.OnPointerDown(new PointerEventData(EventSystem.current)); break;
					case 13: p.Do("VS2BattlePlayUI.OnClickCustomUnit", "VS2BattlePlayUI.OnClickChannel 1"); break;
				}
				p.Wait(1);
			}
			Assert.Equal("VSMainMenu", p.Scene);
			// The last step moves on once its closing dialog is shown, so the dialog opens once.
			Assert.Equal(16, step);
			Assert.False(VSSetting.tutorialBattle);
			Assert.False(VSGameSetting.instance.firstPlay);
			p.NoErrors();
		}
	}

	[Fact]
	public void MissionWonByDestroyingTheBaseIsSettledAndSaved()
	{
		string save;
		long money;
		using (Play p = StartMission())
		{
			save = p.saveDir;
			money = VSWorldData.account.money;
			for (int i = 0; i < 120 && !Battle.isGameStop; i++)
			{
				// Ships alone, no skill, sent down the middle channel, bring the enemy base down.
				p.Do("VS2BattlePlayUI.OnClickUnit " + (i % 2), "VS2BattlePlayUI.OnClickChannel 1", "VS2BattlePlayUI.OnClickChannel 1");
				foreach (VSItem item in Object.FindObjectsOfType<VSItem>())
					item.OnPointerDown(new PointerEventData(EventSystem.current));
				p.Wait(3);
			}
			p.Wait(2);
			Assert.Equal(0, Battle.winner);
			Assert.True(Battle.baseHulls[1].curHp <= 0);
			Assert.True(VSWorldData.missionPass.IsPass(1));
			Assert.True(VSWorldData.missionPass.GetStarBool(1)[0]);
			// The first clear pays the battle money and the first star's pass money.
			int paid = Battle.moneyBattleGet + Battle.passMoney;
			Assert.True(Battle.passMoney >= VSConst.GetMisssionRewardBase(1, false));
			Assert.Equal(money + paid, VSWorldData.account.money);
			// The double-reward video pays the money once more.
			p.Do("VS2BattleRewardUI.OnClickDoubleReward", "VS2BattleRewardUI.OnClickDoubleReward");
			Assert.Equal(money + 2 * paid, VSWorldData.account.money);
			money = VSWorldData.account.money;
			p.Do("VS2BattleWinUI.OnClickReturn").Wait(3);
			Assert.Equal("VSWorldMap", p.Scene);
			p.NoErrors();
		}
		Assert.Equal(money, SavedMoney(save));
		Assert.True(VSWorldData.missionPass.IsPass(1));
	}

	[Fact]
	public void DeployAndSkillAreRefusedWithoutPoints()
	{
		using (Play p = StartMission())
		{
			VS2PlayerBuilding b = Battle.player0Building;
			b.point = b.unitBuildPoint[0];
			int units = Battle.chlUnits[0][2].Count;
			p.Do("VS2BattlePlayUI.OnClickUnit 0", "VS2BattlePlayUI.OnClickChannel 2").Wait(0.1f);
			Assert.Equal(units + 1, Battle.chlUnits[0][2].Count);
			Assert.Equal(0, b.point);
			// Too few build points: refused, nothing made, nothing spent.
			p.Do("VS2BattlePlayUI.OnClickChannel 2").Wait(0.1f);
			Assert.Equal(units + 1, Battle.chlUnits[0][2].Count);
			Assert.Equal(0, b.point);

			// The skill needs its skill points.
			b.skillPoint = Battle.player0Skill.skillPoint - 1;
			p.Do("VS2BattlePlayUI.OnClickSkill", "VS2BattlePlayUI.OnClickChannel 1");
			Assert.Equal(Battle.player0Skill.skillPoint - 1, b.skillPoint);
			Assert.Equal(SkillState.Ready, Battle.player0Skill.GetSkillState());
			b.skillPoint = Battle.player0Skill.skillPoint;
			p.Do("VS2BattlePlayUI.OnClickSkill", "VS2BattlePlayUI.OnClickChannel 1");
			Assert.Equal(0, b.skillPoint);
			Assert.NotEqual(SkillState.Ready, Battle.player0Skill.GetSkillState());

			// The custom unit waits for its first cooldown, then joins once.
			p.Do("VS2BattlePlayUI.OnClickCustomUnit", "VS2BattlePlayUI.OnClickChannel 0");
			Assert.False(b.isCustomUnitJoined);
			p.Wait(15);
			p.Do("VS2BattlePlayUI.OnClickChannel 0");
			Assert.True(b.isCustomUnitJoined);
			Assert.Contains(UnitManager.GetUnits(0), u => u is CustomUnit);
			p.NoErrors();
		}
	}

	[Fact]
	public void LossByTimeOrBaseAddsHalfTheMoneyAndSavesIt()
	{
		string save;
		long money;
		using (Play p = StartMission())
		{
			save = p.saveDir;
			money = VSWorldData.account.money;
			Battle.moneyBattleGet = 5000;
			Battle.gameTime = 5;
			p.Wait(3);
			Assert.Equal(1, Battle.winner);
			Assert.True(Battle.isGameStop);
			// Capped at 3000, then halved.
			Assert.Equal(money + 1500, VSWorldData.account.money);
			Assert.False(VSWorldData.missionPass.IsPass(1));
			p.NoErrors();
		}
		Assert.Equal(money + 1500, SavedMoney(save));

		using (Play p = StartMission())
		{
			money = VSWorldData.account.money;
			Battle.moneyBattleGet = 300;
			// Nothing sent: the enemy's ships bring the player's base down.
			for (int i = 0; i < 300 && !Battle.isGameStop; i++)
				p.Wait(1);
			p.Wait(3);
			Assert.True(Battle.baseHulls[0].curHp <= 0);
			Assert.Equal(1, Battle.winner);
			Assert.Equal(money + 150, VSWorldData.account.money);
			p.Do("VS2BattleLoseUI.OnClickReturn").Wait(3);
			Assert.Equal("VSWorldMap", p.Scene);
			p.NoErrors();
		}
	}

	[Fact]
	public void PirateWinDoublesThePickups()
	{
		using (Play p = StartMission(0))
		{
			Assert.Equal("Pirate", VSMissionDefine.missionData.Get(0).missionSpecialName);
			long money = VSWorldData.account.money, bill = VSWorldData.account.bill, product = VSWorldData.account.productPoint;
			int parts = VSWorldData.partWarehouse.parts.Count, fragments = Fragments();
			Battle.partBattleGet = 1;
			Battle.partFragmentCountBattleGet = 1;
			Battle.moneyBattleGet = 100;
			Battle.billBattleGet = 3;
			Battle.productPointBattleGet = 2;
			Battle.baseHulls[1].curHp = 0;
			p.Wait(3);
			Assert.Equal(0, Battle.winner);
			Assert.Equal(money + 200 + Battle.passMoney, VSWorldData.account.money);
			Assert.Equal(bill + 6, VSWorldData.account.bill);
			Assert.Equal(product + 4, VSWorldData.account.productPoint);
			Assert.Equal(fragments + 2, Fragments());
			Assert.Equal(parts + 1, VSWorldData.partWarehouse.parts.Count);
			p.NoErrors();
		}
	}

	[Fact]
	public void BossMissionEventSendsTheBoss()
	{
		using (Play p = StartMission(10))
		{
			Assert.Equal(600, Battle.gameTime);
			Assert.Equal(1, Battle.bossTotalCount);
			// Ships sent keep the player's base standing until the boss comes.
			for (int i = 0; i < 31; i++)
				p.Do("VS2BattlePlayUI.OnClickUnit 0", "VS2BattlePlayUI.OnClickChannel " + (i % 3)).Wait(2);
			Assert.False(Battle.isGameStop);
			Assert.Contains(UnitManager.GetUnits(1), u => u.GetComponent<VSUnitAI_Boss>() != null);
			p.NoErrors();
		}

		// Endless boss waves (maxWave 0) set no number of bosses to kill, so they win nothing.
		using (Play p = StartMission(10, m => { m.eventList = "MEBossMini,Alien_Boss1a,1,no,60,60,0"; m.quest.quest3 = QuestType.EnemyBossKill; }))
		{
			Assert.True(Battle.bossKillMission);
			p.Wait(10);
			Assert.False(Battle.isGameStop);
			p.NoErrors();
		}
	}
}
