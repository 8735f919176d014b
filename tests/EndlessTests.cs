/*
 * Drives the endless mode through its screens as a player would. Each test launches the game on a
 * save folder and then relaunches on the same folder to check what was kept.
 * SaveWithMission10Passed builds the unlocked save that every test but the first starts from.
 * Shown reads a label and DestroyPlayerBase forces a battle loss. A try is taken when a battle
 * starts and given back on a win, so battleCounter is checked right after each start, win, loss or
 * quit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Endless mode (lobby, start, win, loss, jump, return).
public class EndlessTests
{
	// A save past the tutorial with mission 10 passed, through the game's own pass data.
	static string SaveWithMission10Passed()
	{
		// The Play is disposed before its folder is returned, so the caller's next Play on that
		// folder runs as a restart.
		using (Play p = new Play("VSMainMenu"))
		{
			p.Wait(1);
			// Only the first of three stars is set, and that is enough for the lobby to open in
			// the tests below.
			VSWorldData.missionPass.SetStar(10, new bool[] { true, false, false });
			VSWorldData.missionPass.Save();
			return p.saveDir;
		}
	}

	/// <summary>
	/// Reads the label of the first T in the scene. The selector picks which of T's components
	/// carries the Text, so s =&gt; s.textCounter gives the tries label. It throws when no T or no
	/// Text is found.
	/// </summary>
	static string Shown<T>(System.Func<T, Component> text) where T : Object
	{
		return text(Play.Find<T>()).GetComponent<Text>().text;
	}

	// The player's base hit as a shot would hit it, to a loss.
	static void DestroyPlayerBase()
	{
		BaseHull hull = VS2BattleMain.instance.baseHulls[0];
		// The damage is ten times the hull's hp, far beyond what the base has left, so one hit
		// ends the battle as lost. The AttackInfo carries the same figure.
		hull.unitBase[1].TakeDamage(hull.hp * 10, new AttackInfo { attack = hull.hp * 10 }, false, hull.transform.position, null, null);
	}

	[Fact]
	public void LobbyOpensOnceMission10IsPassed()
	{
		string save;
		using (Play p = new Play("VSMainMenu"))
		{
			save = p.saveDir;
			p.Wait(1);
			// Locked: the menu stays.
			p.Do("VSMainMenu.OnClickEndless").Wait(2);
			Assert.Equal("VSMainMenu", p.Scene);

			VSWorldData.missionPass.SetStar(10, new bool[] { true, false, false });
			VSWorldData.missionPass.Save();
			p.Do("VSMainMenu.OnClickEndless").Wait(2);
			Assert.Equal("VSEndless", p.Scene);
			// The first-visit dialog, and the stage shown.
			Assert.True(CibaModalDialogManager.IsInShown("MessageBoxVSDialog"));
			Assert.Equal("Stage 1", Shown<VSEndlessPlanetState>(s => s.textPlanetId));
			Assert.Equal("Tries left: 3", Shown<VSEndlessPlanetState>(s => s.textCounter));
			Assert.Equal("Start", Play.Find<VSEndlessStartButton>().textStart.text);
			p.NoErrors();
		}
		// On a relaunch from the same folder the first-visit dialog does not show again, so its
		// having been seen is kept in the save. The stage is still 1.
		using (Play p = new Play("VSMainMenu", save))
		{
			p.Wait(1);
			p.Do("VSMainMenu.OnClickEndless").Wait(2);
			Assert.Equal("VSEndless", p.Scene);
			Assert.False(CibaModalDialogManager.IsInShown("MessageBoxVSDialog"));
			Assert.Equal(1, VSWorldData.endless.levelId);
			p.NoErrors();
		}
	}

	[Fact]
	public void RunWinThenLossThenReturn()
	{
		string save = SaveWithMission10Passed();
		using (Play p = new Play("VSEndless", save))
		{
			p.Wait(1);
			long fuel = VSWorldData.info.fuel;
			// Start leads to the fleet screen first; the battle opens only from the fleet's own
			// Start.
			p.Do("VSEndlessStartButton.OnClickStart").Wait(2);
			Assert.Equal("VSFleet", p.Scene);
			p.Do("VSFleetMain.OnClickStart").Wait(2);
			Assert.Equal("VSBattle", p.Scene);
			// Fuel is paid and a try is taken as the battle opens, so 3 tries become 2 before any
			// result.
			Assert.Equal(fuel - VSConst.battleFuelCost, VSWorldData.info.fuel);
			Assert.Equal(2, VSWorldData.endless.battleCounter);
			// The mission built for stage 1 is the first entry in the mission table.
			Assert.Equal("Endless1", VSMissionDefine.missionData.Get(0).missionSpecialName);

			// A win, as the mission events call it: the next stage, the best stage, three tries again.
			VS2BattleMain.instance.GameWin();
			// Results settle over time, so three seconds pass before the state is read.
			p.Wait(3);
			Assert.Equal(2, VSWorldData.endless.levelId);
			// The best stage becomes 1, the stage just won, while levelId moves on to 2.
			Assert.Equal(1, VSWorldData.endless.bestLevel);
			Assert.Equal(3, VSWorldData.endless.battleCounter);
			p.Do("VS2BattleWinUI.OnClickReturn").Wait(2);
			Assert.Equal("VSEndless", p.Scene);
			Assert.Equal("Stage 2", Shown<VSEndlessPlanetState>(s => s.textPlanetId));
			Assert.Equal("Best stage: 1", Shown<VSEndlessPlanetState>(s => s.textBestLevel));

			// A loss: one try used; the battle's bills, product points and fragments halved and credited.
			p.Do("VSEndlessStartButton.OnClickStart").Wait(2);
			p.Do("VSFleetMain.OnClickStart").Wait(2);
			// Balances are read after the battle starts and before the loss, so only what the loss
			// credits is measured.
			long bill = VSWorldData.account.bill, product = VSWorldData.account.productPoint, money = VSWorldData.account.money;
			// Fragments are summed over every type but the __Count end marker, since the test does
			// not fix which type gets the credit.
			int fragments = System.Enum.GetValues(typeof(PartFragmentType)).Cast<PartFragmentType>().Where(t => t != PartFragmentType.__Count).Sum(t => VSWorldData.partFragment.Get(t));
			VS2BattleMain battle = VS2BattleMain.instance;
			// The takings are set by hand to even figures: 10 bills give 5, 6 product points give
			// 3, 4 fragments give 2, and 5000 money gives 1500.
			battle.billBattleGet = 10;
			battle.productPointBattleGet = 6;
			battle.partFragmentCountBattleGet = 4;
			battle.moneyBattleGet = 5000;
			DestroyPlayerBase();
			p.Wait(3);
			Assert.Equal(2, VSWorldData.endless.levelId);
			// The counter stays at 2 because this battle's try was already taken at its start; the
			// loss takes nothing more.
			Assert.Equal(2, VSWorldData.endless.battleCounter);
			Assert.Equal(bill + 5, VSWorldData.account.bill);
			Assert.Equal(product + 3, VSWorldData.account.productPoint);
			Assert.Equal(money + 1500, VSWorldData.account.money);
			Assert.Equal(fragments + 2, System.Enum.GetValues(typeof(PartFragmentType)).Cast<PartFragmentType>().Where(t => t != PartFragmentType.__Count).Sum(t => VSWorldData.partFragment.Get(t)));
			p.Do("VS2BattleLoseUI.OnClickReturn").Wait(2);
			Assert.Equal("VSEndless", p.Scene);
			Assert.Equal("Tries left: 2", Shown<VSEndlessPlanetState>(s => s.textCounter));

			// Quitting a battle goes back to the lobby too (VS2BattleMain.BattleQuit's Ok).
			p.Do("VSEndlessStartButton.OnClickStart").Wait(2);
			p.Do("VSFleetMain.OnClickStart").Wait(2);
			// Two lines go in one Do: the quit opens a dialog, and the second line presses its Ok.
			p.Do("VS2BattleMain.BattleQuit", "CibaModalDialog.OnClickExit Ok").Wait(2);
			Assert.Equal("VSEndless", p.Scene);
			// Quitting keeps the try taken at the start, so the count goes from 2 down to 1.
			Assert.Equal(1, VSWorldData.endless.battleCounter);

			p.Do("VSEndless.OnClickReturn").Wait(2);
			Assert.Equal("VSMainMenu", p.Scene);
			Assert.False(VSSetting.isEndlessMode);
			p.NoErrors();
		}
		// Relaunching straight into the lobby shows the run was saved: stage 2, best 1, one try
		// left.
		using (Play p = new Play("VSEndless", save))
		{
			p.Wait(1);
			Assert.Equal(2, VSWorldData.endless.levelId);
			Assert.Equal(1, VSWorldData.endless.bestLevel);
			Assert.Equal(1, VSWorldData.endless.battleCounter);
			Assert.Equal("Stage 2", Shown<VSEndlessPlanetState>(s => s.textPlanetId));
			p.NoErrors();
		}
	}

	[Fact]
	public void OutOfTriesStartsAgainFromStage1()
	{
		string save = SaveWithMission10Passed();
		using (Play p = new Play("VSEndless", save))
		{
			p.Wait(1);
			// Stage 7 with one try left, so this battle's start takes the last try.
			VSWorldData.endless.levelId = 7;
			VSWorldData.endless.battleCounter = 1;
			p.Do("VSEndlessStartButton.OnClickStart").Wait(2);
			p.Do("VSFleetMain.OnClickStart").Wait(2);
			DestroyPlayerBase();
			p.Wait(3);
			p.Do("VS2BattleLoseUI.OnClickReturn").Wait(2);
			Assert.Equal(0, VSWorldData.endless.battleCounter);
			Assert.Equal("Again", Play.Find<VSEndlessStartButton>().textStart.text);
			// "Again": back to stage 1 with three tries, and the lobby again.
			p.Do("VSEndlessStartButton.OnClickStart").Wait(2);
			// Again starts no battle: it resets the run and the scene stays the lobby.
			Assert.Equal("VSEndless", p.Scene);
			Assert.Equal(1, VSWorldData.endless.levelId);
			Assert.Equal(3, VSWorldData.endless.battleCounter);
			p.NoErrors();
		}
		using (Play p = new Play("VSEndless", save))
		{
			p.Wait(1);
			// The reset is kept in the save as well.
			Assert.Equal(1, VSWorldData.endless.levelId);
			Assert.Equal(3, VSWorldData.endless.battleCounter);
		}
	}

	[Fact]
	public void JumpOnlyWhenMoreThan20BehindTheBest()
	{
		string save = SaveWithMission10Passed();
		using (Play p = new Play("VSEndless", save))
		{
			p.Wait(1);
			// Stage 1 with best 20: refused.
			VSWorldData.endless.bestLevel = 21;
			VSWorldData.endless.Save();
			p.Do("VSEndless.OnClickJumpOver").Wait(2);
			Assert.Equal(1, VSWorldData.endless.levelId);

			VSWorldData.endless.bestLevel = 30;
			VSWorldData.endless.Save();
			// With best 30 the jump lands on stage 10, which is 20 below the best.
			p.Do("VSEndless.OnClickJumpOver").Wait(2);
			Assert.Equal("VSEndless", p.Scene);
			Assert.Equal(10, VSWorldData.endless.levelId);
			Assert.Equal("Stage 10", Shown<VSEndlessPlanetState>(s => s.textPlanetId));
			// Now within 20 of the best: the jump is greyed out and refused.
			Assert.True(VSEndless.instance.isJump);
			p.Do("VSEndless.OnClickJumpOver").Wait(2);
			Assert.Equal(10, VSWorldData.endless.levelId);
			p.NoErrors();
		}
		using (Play p = new Play("VSEndless", save))
		{
			p.Wait(1);
			// Both the jumped stage and the best stage are kept after a restart.
			Assert.Equal(10, VSWorldData.endless.levelId);
			Assert.Equal(30, VSWorldData.endless.bestLevel);
		}
	}

	[Fact]
	public void BossStagesCarryTheirBossEvents()
	{
		string save = SaveWithMission10Passed();
		using (Play p = new Play("VSEndless", save))
		{
			p.Wait(1);
			// Stage 3 of each six is the mini-boss stage, stage 6 the boss stage: a boss event (MEBoss or
			// MEBossMini) first, won by killing the bosses.
			VSWorldData.endless.levelId = 2;
			// New moves levelId on by one and builds that stage's mission: 2 becomes stage 3, the
			// mini-boss stage, and 5 becomes 6, as the assert below shows.
			VSWorldData.endless.New();
			Assert.StartsWith("MEBoss", VSWorldData.endless.mission.eventList);
			Assert.Contains("EnemyMsg_Boss", VSWorldData.endless.enemyMsgList);
			Assert.Equal(0.5f, VSWorldData.endless.mission.build.rocoverScaleOnBoss);
			VSWorldData.endless.levelId = 5;
			VSWorldData.endless.New();
			Assert.Equal(6, VSWorldData.endless.levelId);
			Assert.StartsWith("MEBoss", VSWorldData.endless.mission.eventList);
			Assert.Equal(QuestType.EnemyBossKill, VSWorldData.endless.mission.quest.quest3);
			// A stage with no boss asks for a win in time instead.
			VSWorldData.endless.levelId = 0;
			VSWorldData.endless.New();
			Assert.Equal(QuestType.WinInTime, VSWorldData.endless.mission.quest.quest3);
			// Stage 6 is built again last, so the battle started below is the boss stage.
			VSWorldData.endless.levelId = 5;
			VSWorldData.endless.New();

			p.Do("VSEndless.OnClickReturn").Wait(1);
			p.Do("VSMainMenu.OnClickEndless").Wait(2);
			p.Do("VSEndlessStartButton.OnClickStart").Wait(2);
			p.Do("VSFleetMain.OnClickStart").Wait(2);
			Assert.Equal("VSBattle", p.Scene);
			Assert.True(VS2BattleMain.instance.bossKillMission);
			// The kill quest counts at least three bosses.
			Assert.True(VS2BattleMain.instance.bossTotalCount >= 3);
			// The bosses come in after the event's delay.
			p.Wait(30);
			Assert.True(VSUnitAI_Boss.bossCount > 0);
			p.NoErrors();
		}
	}

	// The enemy's missile ring, which SkillDefine gives no circle count, sends one wave of its 8 missiles.
	[Fact]
	public void EnemyMissileRingFiresItsWave()
	{
		using (Play p = new Play("VSEndless", SaveWithMission10Passed()))
		{
			p.Wait(1);
			// The enemy's skill is set on the mission before the start, so the battle is built
			// with it.
			VSWorldData.endless.mission.skill = "BaseAOEMissleCircle";
			p.Do("VSEndlessStartButton.OnClickStart").Wait(2);
			p.Do("VSFleetMain.OnClickStart").Wait(2);
			// Setting the enemy building's skill points to the skill's own figure lets it fire
			// within the three seconds waited.
			VS2BattleMain.instance.enemy1Building.skillPoint = VS2BattleMain.instance.enemy1Skill.skillPoint;
			p.Wait(3);
			// Missiles are counted by name under the bullet node, with inactive ones included
			// through the true argument.
			Assert.Equal(8, BulletManager.m_BulletNode.GetComponentsInChildren<Transform>(true).Count(t => t.name.StartsWith("BigAOEMissile")));
			p.NoErrors();
		}
	}

	[Fact]
	public void StartRefusedWithoutFuel()
	{
		string save = SaveWithMission10Passed();
		using (Play p = new Play("VSEndless", save))
		{
			p.Wait(1);
			VSWorldData.info.fuel = 0;
			// Fuel is emptied after loading, and the half-second wait lets the button show its
			// no-fuel cover.
			p.Wait(0.5f);
			VSEndlessStartButton start = Play.Find<VSEndlessStartButton>();
			Assert.True(start.goNoFuel.activeSelf);
			// The touch on the greyed button.
			start.button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(null));
			p.Wait(2);
			Assert.Equal("VSEndless", p.Scene);
			Assert.Equal(0, VSWorldData.info.fuel);
			// No try is taken and no fuel spent, so the counter stays at 3.
			Assert.Equal(3, VSWorldData.endless.battleCounter);
			p.NoErrors();
		}
	}
}
