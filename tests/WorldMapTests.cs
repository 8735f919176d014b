/*
 * Tests the world map by building mission markers in code under missionNode and tapping them with
 * pointer-up events, then checking battle info boxes, scene loads and VSWorldData. ToMap brings
 * each test to the map from the main menu, and Pass stores a one-star result for a mission. Later
 * sessions reopen the saveDir, sometimes with the clock moved or network time off, to check
 * flagship position, fuel growth, chests and settlement income. The last test builds a VS2 fleet
 * controller and its slots in code to check swapping units and emptying the skill slot.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class WorldMapTests
{
	// A mission marker as the scene held it: a VSMissionIcon under an object named by the mission id.
	static VSMissionIcon Marker(string id)
	{
		// The mission id is carried only by this parent object's name; the tests later toggle and
		// move that parent.
		GameObject node = EngineLoop.CreatePlaceholder(id, VSWorldMapMain.instance.missionNode.transform);
		GameObject g = EngineLoop.CreatePlaceholder("MissionIcon", node.transform);
		// The two VSChestIcon components come from scene lines naming them chestL and chestR,
		// which tests read through icon.chestL and icon.chestR.
		Resources.AddComponentLine(g, "chestL: VSChestIcon", "VSWorldMap");
		Resources.AddComponentLine(g, "chestR: VSChestIcon", "VSWorldMap");
		VSMissionIcon icon = g.AddComponent<VSMissionIcon>();
		// One engine step runs before returning, so chest visibility is already set when a test
		// reads it right after this call.
		EngineLoop.Step();
		return icon;
	}

	static void Tap(IPointerUpHandler h)
	{
		// The PointerEventData is built with no EventSystem; markers and chests are driven through
		// their pointer-up handler.
		h.OnPointerUp(new PointerEventData(null));
	}

	static Play ToMap()
	{
		// The caller owns the returned Play and disposes it with using.
		Play p = new Play("VSMainMenu");
		p.Wait(1).Do("VSMainMenu.OnClickStartGame").Wait(3);
		Assert.Equal("VSWorldMap", p.Scene);
		return p;
	}

	[Fact]
	public void MissionMarkerOpensBattleInfoAndStartsTheMission()
	{
		using (Play p = ToMap())
		{
			Tap(Marker("1"));
			p.Wait(0.5f);
			Assert.NotNull(Play.Find<VSMsgBoxBattleInfo>());
			p.Do("VSMsgBoxBattleInfo.OnClickStart").Wait(0.5f);
			// Dialogs are skipped at most ten times, so a box that never closes ends the loop and
			// the scene check fails instead of the test hanging.
			for (int i = 0; i < 10 && Play.Find<VSMsgBoxDialog>() != null; i++)
				p.Do("VSMsgBoxDialog.OnClickSkip").Wait(0.5f);
			p.Wait(3);
			Assert.Equal("VSFleet", p.Scene);
			// Starting from the marker leaves mission 1 selected in VSSetting.
			Assert.Equal(1, VSSetting.missionSelect);
			p.NoErrors();
		}
	}

	static void Pass(int id)
	{
		// One star of three, saved, so the pass carries into later sessions and reloads.
		VSWorldData.missionPass.SetStar(id, new[] { true, false, false });
		VSWorldData.missionPass.Save();
	}

	[Fact]
	public void MarkersRefuseLockedHomeAndEndlessAndBattleInfoRefusesWithoutFuel()
	{
		using (Play p = ToMap())
		{
			VSMissionIcon endless = null;
			// Mission 2 is locked while mission 1 is unpassed, and Home and EndlessFlag open
			// nothing; the variable keeps the last marker, the endless flag, which starts hidden.
			foreach (string id in new[] { "2", "Home", "EndlessFlag" })
			{
				endless = Marker(id);
				Tap(endless);
				p.Wait(0.5f);
				Assert.Null(Play.Find<VSMsgBoxBattleInfo>());
				Assert.Equal("VSWorldMap", p.Scene);
			}
			Assert.False(endless.transform.parent.gameObject.activeSelf);

			Tap(Marker("Pirate1"));
			p.Wait(0.5f);
			Assert.Equal("Pirates", Play.Find<VSMsgBoxBattleInfo>().textTitle.text);
			// With fuel at 0 the start is refused by popup, and the info box stays open until
			// cancelled.
			VSWorldData.info.fuel = 0;
			p.Do("VSMsgBoxBattleInfo.OnClickStart").Wait(2);
			Assert.Equal("Not enough fuel", Play.Popup());
			Assert.NotNull(Play.Find<VSMsgBoxBattleInfo>());
			Assert.Equal("VSWorldMap", p.Scene);
			p.Do("VSMsgBoxBattleInfo.OnClickCancel").Wait(0.5f);

			// The endless flag shows and opens the endless lobby once mission 10 is passed.
			Pass(10);
			// Reload makes the map read the new pass, so the flag's parent shows again.
			VSWorldMapMain.instance.Reload();
			Assert.True(endless.transform.parent.gameObject.activeSelf);
			Tap(endless);
			p.Wait(3);
			Assert.Equal("VSEndless", p.Scene);
			p.NoErrors();
		}
	}

	[Fact]
	public void FlagshipMovesAndKeepsItsPositionAfterARestart()
	{
		string save;
		Vector3 to;
		using (Play p = ToMap())
		{
			VSMissionIcon marker = Marker("1");
			// The marker is set 400 right and 300 up from the flagship, 500 units away; the
			// restart check allows the same 50-unit radius.
			to = VSWorldMapMain.instance.playerUnitHelper.transform.position + new Vector3(400, 300, 0);
			marker.transform.parent.position = to;
			marker.effectCenter.radius = 50;
			// Started from the marker: the flagship flies toward it while the fleet screen loads.
			Tap(marker);
			p.Wait(0.5f).Do("VSMsgBoxBattleInfo.OnClickStart").Wait(0.5f);
			for (int i = 0; i < 10 && Play.Find<VSMsgBoxDialog>() != null; i++)
				p.Do("VSMsgBoxDialog.OnClickSkip").Wait(0.5f);
			p.Wait(3);
			Assert.Equal("VSFleet", p.Scene);
			p.NoErrors();
			save = p.saveDir;
		}
		using (Play p = new Play("VSWorldMap", save))
		{
			p.Wait(0.5f);
			Vector3 back = VSWorldMapMain.instance.playerUnitHelper.transform.position;
			// After the restart the flagship must sit within 50 units of the marker, not back at
			// its start.
			Assert.True((back - to).magnitude < 50, back.ToString());
			p.NoErrors();
		}
	}

	[Fact]
	public void FleetScreenEquipsAndStartsTheBattleForOneFuelWhichRegrowsOnlyWithNetworkTime()
	{
		string save;
		using (Play p = ToMap())
		{
			p.Do("VSWorldMapMenuPanel.OnClickFleet").Wait(3);
			Assert.Equal("VSFleet", p.Scene);
			// Opened from the menu, the fleet screen is in view mode: panelView shows and
			// panelPlay does not.
			Assert.True(VSFleetMain.instance.panelView.activeSelf);
			Assert.False(VSFleetMain.instance.panelPlay.activeSelf);
			// Mission 1's prepare dialog waits for play mode.
			Assert.Null(Play.Find<VSMsgBoxDialog>());
			p.Do("VSFleetMain.OnClickReturn").Wait(3);

			Tap(Marker("1"));
			p.Wait(0.5f).Do("VSMsgBoxBattleInfo.OnClickStart").Wait(0.5f);
			for (int i = 0; i < 10 && Play.Find<VSMsgBoxDialog>() != null; i++)
				p.Do("VSMsgBoxDialog.OnClickSkip").Wait(0.5f);
			p.Wait(3);
			Assert.Equal("VSFleet", p.Scene);
			Assert.True(VSFleetMain.instance.panelPlay.activeSelf);
			// Coming from a mission it opens in play mode with mission 1's prepare dialog, which
			// is skipped below.
			Assert.NotNull(Play.Find<VSMsgBoxDialog>());
			for (int i = 0; i < 10 && Play.Find<VSMsgBoxDialog>() != null; i++)
				p.Do("VSMsgBoxDialog.OnClickSkip").Wait(0.5f);

			// Drag the carousel's unit onto the first slot.
			p.Do("VSFleetItemPanel.OnClickNext", "VSFleetItemPanel.OnClickNext", "VSFleetItemPanel.OnClickNext");
			Assert.Equal("Human_Rogue", VSFleetMain.instance.panelItem.source.genericName);
			VSFleetItemDrag drag = VSFleetMain.instance.panelItem.itemDrag;
			drag.OnBeginDrag(new PointerEventData(null));
			// Beginning and ending a drag with empty events drops the unit on the first slot; slot
			// 2 keeps Human_Fighter.
			drag.OnEndDrag(new PointerEventData(null));
			Assert.Equal("Human_Rogue", VSWorldData.fleetInUse.unitInUse[0]);
			Assert.Equal("Human_Fighter", VSWorldData.fleetInUse.unitInUse[2]);

			long fuel = VSWorldData.info.fuel;
			p.Do("VSFleetMain.OnClickStart").Wait(3);
			Assert.Equal("VSBattle", p.Scene);
			// Starting the battle costs one fuel.
			Assert.Equal(fuel - 1, VSWorldData.info.fuel);
			save = p.saveDir;
		}
		using (Play p = new Play("VSWorldMap", save, timeAheadSeconds: 31 * 60, timeServer: false))
		{
			p.Wait(1);
			// fuel - 1 was 19, so the run began at 20; 31 minutes without network time add
			// nothing, and the equipped unit was saved.
			Assert.Equal(19, VSWorldData.info.fuel);
			Assert.Equal("Human_Rogue", VSWorldData.fleetInUse.unitInUse[0]);
		}
		using (Play p = new Play("VSWorldMap", save, timeAheadSeconds: 31 * 60))
		{
			p.Wait(1);
			// The same 31 minutes with network time regrow the one fuel spent, back to 20.
			Assert.Equal(20, VSWorldData.info.fuel);
			p.NoErrors();
		}
	}

	[Fact]
	public void HardModeOpensOnlyOnceMission40HasAStar()
	{
		using (Play p = ToMap())
		{
			// Before mission 40 has a star, both the menu button and the flag are inert.
			Assert.False(VSWorldMapMenuPanel.instance.buttonSwitchHardMode.interactable);
			VSMissionIcon flag = Marker("HardModeFlag");
			Tap(flag);
			p.Wait(0.5f);
			Assert.False(VSSetting.IsHard());

			Pass(40);
			p.Wait(0.5f);
			// After Pass(40) and a short wait the button is enabled without a Reload call.
			Assert.True(VSWorldMapMenuPanel.instance.buttonSwitchHardMode.interactable);
			Tap(flag);
			p.Wait(0.5f);
			Assert.True(VSSetting.IsHard());
			Assert.True(VSWorldMapMain.instance.ui.panelSwitchHardMode.activeSelf);
			// The markers reload for hard mode: the flag hides.
			Assert.False(flag.transform.parent.gameObject.activeSelf);
			// Switching also shows a story box, which is skipped before switching back through the
			// menu button.
			Assert.NotNull(Play.Find<VSMsgBoxStory>());
			p.Do("VSMsgBoxStory.OnClickSkip").Wait(0.5f);
			p.Do("VSWorldMapMenuPanel.OnClickSwitchHardMode").Wait(0.5f);
			Assert.False(VSSetting.IsHard());
			p.NoErrors();
		}
	}

	[Fact]
	public void MissionChestOpensOnceFromTheMap()
	{
		string save;
		using (Play p = ToMap())
		{
			Pass(1);
			VSMissionIcon icon = Marker("1");
			// After Pass(1) one of the two chests shows; whichever is visible is the one tapped.
			VSChestIcon chest = icon.chestL.gameObject.activeSelf ? icon.chestL : icon.chestR;
			Assert.True(chest.gameObject.activeSelf);
			int blueprints = VSWorldData.reserach.researchItems["Human_Frigate"].blueprintCount;
			Tap(chest);
			p.Wait(5);
			Assert.NotNull(Play.Find<VSChestPanel>());
			Assert.NotEqual(1, VSWorldData.missionPass.GetChest(1));
			Assert.False(chest.gameObject.activeSelf);
			// Mission 1's fixed prize: Frigate blueprints.
			Assert.True(VSWorldData.reserach.researchItems["Human_Frigate"].blueprintCount > blueprints);
			p.NoErrors();
			save = p.saveDir;
		}
		using (Play p = new Play("VSWorldMap", save))
		{
			p.Wait(0.5f);
			VSMissionIcon icon = Marker("1");
			// Reopened, neither chest shows, so the opening was saved.
			Assert.False(icon.chestL.gameObject.activeSelf || icon.chestR.gameObject.activeSelf);
			p.NoErrors();
		}
	}

	[Fact]
	public void SettledMissionsEarnIncomeCollectedOnceOrDoubledWithAVideo()
	{
		string save;
		using (Play p = ToMap())
		{
			Pass(2);
			save = p.saveDir;
		}
		// One session at the save's own time is opened and closed before the time-shifted ones.
		new Play("VSWorldMap", save).Wait(0.5f).Dispose();
		// Two hours and a minute later, tapping mission 2 opens the settlement panel; collecting
		// pays 200 and leaves nothing to collect.
		using (Play p = new Play("VSWorldMap", save, timeAheadSeconds: 2 * 3600 + 60))
		{
			p.Wait(0.5f);
			long money = VSWorldData.account.money;
			Tap(Marker("2"));
			p.Wait(0.5f);
			Assert.NotNull(Play.Find<VSSettlementPanel>());
			p.Do("VSSettlementPanel.OnClickCollect").Wait(0.5f);
			Assert.Equal(money + 200, VSWorldData.account.money);
			Assert.False(VSWorldData.settlement.HasMoneyAmount());
			p.NoErrors();
		}
		// About an hour after that collection, Collect2 from the menu pays 200 again, twice what
		// one hour at the first collection's 200-for-two-hours would give.
		using (Play p = new Play("VSWorldMap", save, timeAheadSeconds: 3 * 3600 + 120))
		{
			p.Wait(0.5f);
			long money = VSWorldData.account.money;
			p.Do("VSWorldMapMenuPanel.OnClickSettlement").Wait(0.5f);
			p.Do("VSSettlementPanel.OnClickCollect2").Wait(1);
			Assert.Equal(money + 200, VSWorldData.account.money);
			p.NoErrors();
		}
	}

	// The VS2 loadout: slots as the scene laid them out under their controller; drag one unit onto another.
	[Fact]
	public void VS2SlotsSwapUnitsAndEmptyASkillSlot()
	{
		using (Play p = ToMap())
		{
			p.Do("VSWorldMapMenuPanel.OnClickFleet").Wait(3);
			GameObject main = EngineLoop.CreatePlaceholder("VS2FleetMain");
			main.AddComponent<VS2FleetMain>();
			// Slots are set up by the line's type and slotId fields; the skill slot has no slotId.
			VS2FleetInUseSlot unit0 = (VS2FleetInUseSlot)Resources.AddComponentLine(main, "Unit0: VS2FleetInUseSlot type=Unit slotId=0", "VSFleet");
			VS2FleetInUseSlot unit1 = (VS2FleetInUseSlot)Resources.AddComponentLine(main, "Unit1: VS2FleetInUseSlot type=Unit slotId=1", "VSFleet");
			VS2FleetInUseSlot skill = (VS2FleetInUseSlot)Resources.AddComponentLine(main, "Skill: VS2FleetInUseSlot type=BaseSkill", "VSFleet");
			p.Wait(0.2f);
			// After a short wait, slot 0 shows the unit stored first, Human_Fighter.
			Assert.Equal("Human_Fighter", unit0.Get().name);

			// The drag names unit1's button as pointerDrag; dropping on unit0 swaps the two stored
			// units and updates the slot's display.
			PointerEventData drag = new PointerEventData(null) { pointerDrag = unit1.itemButton.gameObject };
			unit1.itemButton.OnBeginDrag(drag);
			unit0.OnDrop(drag);
			Assert.Equal("Human_Ranger", VSWorldData.fleetInUse.unitInUse[0]);
			Assert.Equal("Human_Fighter", VSWorldData.fleetInUse.unitInUse[1]);
			Assert.Equal("Human_Ranger", unit0.Get().name);

			// Take on the skill slot clears skillInUse to an empty string.
			skill.Take();
			Assert.Equal(string.Empty, VSWorldData.fleetInUse.skillInUse);
			p.NoErrors();
		}
	}
}
