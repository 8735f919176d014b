using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Level and star up, research, tech tree, drivers, parts and custom units.
public class ProgressionTests
{
	// The texts of the yes/no box on screen: the question, the Yes button and the No button.
	static string[] YesNoBox()
	{
		Transform box = Play.Find<CibaMessageBoxYesNo>().transform;
		return new[] { box.Find("TextMsg").GetComponent<Text>().text, box.Find("ButtonYes/Text").GetComponent<Text>().text,
			box.Find("ButtonNo/Text").GetComponent<Text>().text };
	}

	static VS2GenericOperButton LevelUpButton(VS2GenericSource source)
	{
		VS2GenericOperButton button = EngineLoop.CreatePlaceholder("OperButton").AddComponent<VS2GenericOperButton>();
		button.Init(new VS2GenericOperButtonInfoLevelUp(null), source);
		return button;
	}

	// Base Laser's description as its skill info icon shows it.
	static string LaserDesc()
	{
		VSFleetUIEvent.curIsPlayer0 = true;
		VSSkillDescIcon icon = EngineLoop.CreatePlaceholder("SkillDesc").AddComponent<VSSkillDescIcon>();
		icon.Show("BaseLaser");
		icon.OnClick();
		return Play.Popup("CibaPopupFixWidthWindow");
	}

	[Fact]
	public void LevelUpUnitBaseAndUnlockSkill()
	{
		string save;
		using (Play p = new Play("VSFleet"))
		{
			save = p.saveDir;
			p.Wait(1);
			// The base through its info panel, as the fleet screen shows it: a level and a tech point.
			GameObject panel = EngineLoop.CreatePlaceholder("BaseInfo");
			panel.AddComponent<VS2GenericInfoMainPanel>();
			panel.AddComponent<VS2FleetBaseInfoPanel>();
			VS2FleetUIEvent.onItemTypeChange(GenericType.Base);
			long money = VSWorldData.account.money;
			Assert.Contains("4 shots of 150 damage", LaserDesc());
			panel.GetComponentInChildren<VS2GenericOperButton>().OnClick();
			Assert.Equal(2, VSWorldData.fleet.baseInfo.level);
			// The base skills level with the base: Base Laser's attack grows by 15.
			Assert.Contains("4 shots of 165 damage", LaserDesc());
			Assert.Equal(money - VSConst.GetBaseLevelUpMoneyCost(1), VSWorldData.account.money);

			// A unit: refused with too little money, then levelled.
			VS2GenericSource unit = VS2GenericSourceList.GetUnitInUse(0);
			VS2GenericOperButton button = LevelUpButton(unit);
			VSWorldData.account.money = 10;
			button.OnClick();
			Assert.Equal(1, unit.levelBase);
			Assert.Equal("Not enough money", Play.Popup());
			Assert.Equal(10, VSWorldData.account.money);
			VSWorldData.account.money = 100000;
			button.OnClick();
			Assert.Equal(2, unit.levelBase);

			// The turret at the level cap: refused.
			VS2GenericSource turret = VS2GenericSourceList.GetTurretInUse();
			VSWorldData.fleet.GetTurretInfo(turret.name).level = VSConst.MAX_LEVEL;
			LevelUpButton(turret).OnClick();
			Assert.Equal(VSConst.MAX_LEVEL, turret.levelBase);
			Assert.Equal("Maximum reached", Play.Popup());
			Assert.Equal(100000 - VSConst.GetDefaultLevelUpMoneyCost(1, VSUnitConfigDefine.Get(unit.genericName).levelCostFactor), VSWorldData.account.money);

			// Unlock a skill through the old skill panel: 6000 money.
			VSSkillOperPanel skills = EngineLoop.CreatePlaceholder("SkillOper").AddComponent<VSSkillOperPanel>();
			skills.Init();
			VSFleetUIEvent.curIsPlayer0 = true;
			VSFleetUIEvent.onSkillChange("BasePointAdd");
			skills.buttonUnlock.onClick.Invoke();
			Assert.True(VSWorldData.fleet.HasSkill("BasePointAdd"));
			Assert.Equal(100000 - VSConst.GetDefaultLevelUpMoneyCost(1, VSUnitConfigDefine.Get(unit.genericName).levelCostFactor) - 6000, VSWorldData.account.money);

			// Star up of the base through the old panel: refused short of money, then paid, turrets with it.
			EngineLoop.CreatePlaceholder("Prepare").AddComponent<VSMissionPrepareMain>();
			p.Wait(1);
			VSBaseOperPanel oper = EngineLoop.CreatePlaceholder("BaseOper").AddComponent<VSBaseOperPanel>();
			oper.Init(VSGenericPlayerFleet.unitBase, VSGenericPlayerFleet.unitBase);
			VSFleetUIEvent.onBaseChange(VSWorldData.fleet.baseInfo.unitName);
			oper.buttonStarUp.onClick.Invoke();
			Assert.Equal(0, VSWorldData.fleet.baseInfo.star);
			Assert.Equal("Not enough money", Play.Popup());
			VSWorldData.account.money = VSConst.GetBaseStarUpMoneyCost(0);
			oper.buttonStarUp.onClick.Invoke();
			Assert.Equal(1, VSWorldData.fleet.baseInfo.star);
			Assert.Equal(0, VSWorldData.account.money);
			Assert.Equal(1, VSGenericPlayerFleet.turrets[0].GetComponent<Part>().star);
			Assert.Contains(VSConst.GetBaseStarUpTechCost(1).ToString(), oper.textStarUpCost.text);
			p.NoErrors();
		}
		using (Play p = new Play("VSFleet", save))
		{
			p.Wait(1);
			Assert.Equal(2, VSWorldData.fleet.baseInfo.level);
			Assert.Equal(1, VSGenericPlayerFleet.unitBase.GetComponent<Part>().star);
			Assert.Equal(2, VS2GenericSourceList.GetUnitInUse(0).levelBase);
			Assert.True(VSWorldData.fleet.HasSkill("BasePointAdd"));
			p.NoErrors();
		}
	}

	[Fact]
	public void ResearchCompletesWhenBlueprintsAreHeld()
	{
		string save;
		using (Play p = new Play("VSFleet"))
		{
			save = p.saveDir;
			p.Wait(1);
			p.Do("VSFleetMain.OnClickResearch");
			p.Do("VSResearchPanel.OnClickHeavy");
			VSWorldData.account.money = 20000;
			// Too few blueprints: refused.
			p.Do("VSResearchPanel.OnClickComplete Human_Frigate");
			Assert.False(VSWorldData.reserach.IsResearchComplete("Human_Frigate"));
			Assert.Equal("Not enough blueprints", Play.Popup());
			VSWorldData.reserach.Add("Human_Frigate", 100);
			p.Do("VSResearchPanel.OnClickComplete Human_Frigate");
			Assert.True(VSWorldData.reserach.IsResearchComplete("Human_Frigate"));
			Assert.NotNull(VSWorldData.fleet.GetUnitInfo("Human_Frigate"));
			Assert.Equal(14000, VSWorldData.account.money);
			p.NoErrors();
		}
		using (Play p = new Play("VSFleet", save))
		{
			p.Wait(1);
			Assert.True(VSWorldData.reserach.IsResearchComplete("Human_Frigate"));
			Assert.NotNull(VSWorldData.fleet.GetUnitInfo("Human_Frigate"));
			p.NoErrors();
		}
	}

	[Fact]
	public void TechTreeLevelPrerequisiteAndReset()
	{
		string save;
		using (Play p = new Play("VSFleet"))
		{
			save = p.saveDir;
			p.Wait(1);
			VSWorldData.fleet.baseInfo.level = 3;
			p.Do("VSFleetMain.OnClickTech");
			Assert.Equal(3, VSWorldData.tech.techPointLeft);
			// LightDodge needs LightAttackAdd first.
			p.Do("VSTechTreePanel.OnClickLevelUp LightDodge");
			Assert.Equal(0, VSWorldData.tech.GetTech(VSTechType.LightDodge));
			Assert.Equal("Locked: research the techs it needs first", Play.Popup());
			p.Do("VSTechTreePanel.OnClickLevelUp LightAttackAdd", "VSTechTreePanel.OnClickLevelUp LightDodge");
			Assert.Equal(1, VSWorldData.tech.GetTech(VSTechType.LightDodge));
			Assert.Equal(1, VSWorldData.tech.techPointLeft);
			p.Do("VSTechTreePanel.OnClickClose");
			// The close handler applies the effects: LightAttackAdd and LightDodge on the light units.
			Assert.Equal(2, GlobalBattle.chars[0].GetDefenceTypeChars(DefenceType.Light).Count);
			p.NoErrors();
		}
		using (Play p = new Play("VSFleet", save))
		{
			p.Wait(1);
			Assert.Equal(1, VSWorldData.tech.GetTech(VSTechType.LightAttackAdd));
			VSWorldData.account.money = 5000;
			p.Do("VSFleetMain.OnClickTech", "VSTechTreePanel.OnClickReset");
			Assert.Equal(0, VSWorldData.tech.GetTechPointUsed());
			Assert.Equal(5000 - VSConst.techResetCost, VSWorldData.account.money);
			p.NoErrors();
		}
	}

	[Fact]
	public void DriverUnlockInstallLevelUpAndReset()
	{
		string save;
		using (Play p = new Play("VSFleet"))
		{
			save = p.saveDir;
			p.Wait(1);
			VSWorldData.account.money = 100000;
			VSWorldData.reserach.Add("Human_Fighter", 300);
			// Pick the first unit for the carousel, then its driver box as the panel's button opens it.
			// The picker takes only units not in use, so its slot is freed first.
			VSWorldData.fleetInUse.unitInUse[0] = string.Empty;
			p.Do("VSFleetItemPanel.OnClickCallUnitPick", "VSUnitPickButton.OnClick", "VSFleetMain.OpenDriverUp VSFleetMain/panelItem");
			Assert.Equal("Human_Fighter", VSFleetMain.instance.panelItem.source.genericName);
			VSDriverItem slot = Play.Find<VSMsgBoxDriverUp>().GetComponentsInChildren<VSDriverItem>()[0];
			PointerEventData tap = new PointerEventData(EventSystem.current);
			// Locked until the unit is level 10.
			slot.OnPointerDown(tap);
			Assert.Equal(VSUnitDriverSlotState.Locked, VSWorldData.driver.GetOrNew("Human_Fighter", true).drivers[0].state);
			Assert.Equal(100000, VSWorldData.account.money);
			Assert.Equal("Level too low to unlock this slot", Play.Popup());
			VSWorldData.fleet.GetUnitInfo("Human_Fighter").level = 10;
			slot.OnPointerDown(tap);
			Assert.Equal(VSUnitDriverSlotState.Empty, VSWorldData.driver.GetOrNew("Human_Fighter", true).drivers[0].state);
			slot.OnPointerDown(tap);
			p.Wait(1);
			p.Do("VSMsgBoxDriverRandom.OnClickInstall");
			VSDriverSlot installed = VSWorldData.driver.GetOrNew("Human_Fighter", true).drivers[0];
			Assert.Equal(VSUnitDriverSlotState.Installed, installed.state);
			slot.OnPointerDown(tap);
			// Four level-ups reach the cap of 5; the fifth is refused.
			for (int i = 0; i < 5; i++)
				p.Do("VSDriverSlotInfoPopupWindow.OnClickLevelUp");
			Assert.Equal(5, installed.level);
			Assert.Equal("Maximum reached", Play.Popup());
			p.NoErrors();
		}
		using (Play p = new Play("VSFleet", save))
		{
			p.Wait(1);
			VSDriverSlot installed = VSWorldData.driver.GetOrNew("Human_Fighter", true).drivers[0];
			Assert.Equal(VSUnitDriverSlotState.Installed, installed.state);
			Assert.Equal(5, installed.level);
			VSGenericSource source = EngineLoop.CreatePlaceholder("Source").AddComponent<VSGenericSource>();
			source.type = GenericType.Unit;
			source.unitName = "Human_Fighter";
			VSFleetMain.instance.OpenDriverUp(source);
			Play.Find<VSMsgBoxDriverUp>().GetComponentsInChildren<VSDriverItem>()[0].OnPointerDown(new PointerEventData(EventSystem.current));
			long money = VSWorldData.account.money;
			p.Do("VSDriverSlotInfoPopupWindow.OnClickReset");
			Assert.Equal(new[] { "Remove this driver for 2000 money? The driver will be lost.", "Remove", "Cancel" }, YesNoBox());
			p.Do("CibaMessageBoxYesNo.OnClickYes");
			Assert.Equal(VSUnitDriverSlotState.Empty, VSWorldData.driver.GetOrNew("Human_Fighter", true).drivers[0].state);
			Assert.Equal(money - 2000, VSWorldData.account.money);

			// A base skill's driver (its AllowDrivers in SkillDefine), given up after the first-time warning.
			VSWorldData.reserach.Add("BaseLaser", 100);
			VSWorldData.fleet.GetSkillInfo("BaseLaser").level = 10;
			source.type = GenericType.BaseSkill;
			source.skillName = "BaseLaser";
			CibaModalDialogManager.Exit(ModalDialogExitCode.Close);
			VSFleetMain.instance.OpenDriverUp(source);
			VSDriverItem skillSlot = Play.Find<VSMsgBoxDriverUp>().GetComponentsInChildren<VSDriverItem>()[0];
			skillSlot.OnPointerDown(new PointerEventData(EventSystem.current));
			skillSlot.OnPointerDown(new PointerEventData(EventSystem.current));
			Assert.Equal(75, VSWorldData.reserach["BaseLaser"]);
			// The warning's Yes button reads "ButtonGiveup".
			p.Wait(1).Do("VSMsgBoxDriverRandom.OnClickGiveUp");
			Assert.Equal(new[] { "Give up this driver? It will be lost, and the money and blueprints spent on it are not returned.", "Give up", "Cancel" }, YesNoBox());
			// Cancel keeps the driver; the warning is then asked again and answered Give up.
			p.Do("CibaMessageBoxYesNo.OnClickNo").Wait(0.1f);
			Assert.NotNull(Play.Find<VSMsgBoxDriverRandom>());
			VSGameSetting.instance.driverGiveupMsgShown = false;
			p.Do("VSMsgBoxDriverRandom.OnClickGiveUp", "CibaMessageBoxYesNo.OnClickYes").Wait(0.1f);
			Assert.Null(Play.Find<VSMsgBoxDriverRandom>());
			Assert.Equal(VSUnitDriverSlotState.Empty, VSWorldData.driver.GetOrNew("BaseLaser", false).drivers[0].state);
			p.NoErrors();
		}
	}

	// The map's own pirate ship errors in Update (MainFrame, VSWorldMapPlayerUnitHelper) belong to the world map job.
	static void NoPartErrors(Play p)
	{
		string[] errors = p.errors.Where(e => !e.Contains("at MainFrame.") && !e.Contains("at VSWorldMapPlayerUnitHelper.")).ToArray();
		Assert.True(errors.Length == 0, string.Join("\n", errors));
	}

	[Fact]
	public void PartWorkshopMakesAndBuysPartsAndTheWarehouseSellsThem()
	{
		string save;
		int parts;
		using (Play p = new Play("VSWorldMap"))
		{
			save = p.saveDir;
			p.Wait(1);
			// The Human_Mini custom unit is made for a new player, its parts in the warehouse.
			Assert.Equal("Human_Mini", VSWorldData.customUnit.GetUnitName(VSWorldData.customUnit.unitIdList[0]));
			Assert.Equal("Mini", VSWorldData.customUnit.GetNickName(VSWorldData.customUnit.unitIdList[0]));
			parts = VSWorldData.partWarehouse.parts.Count;
			Assert.NotEqual(0, parts);
			VSWorldData.account.money = 100000;
			VSWorldData.account.productPoint = 100000;
			p.Do("VSWorldMapMenuPanel.OnClickPartWorkshop").Wait(1);
			// Too few fragments: refused.
			p.Do("PartWorkshopMsgBox.OnClickCreate WeaponLight");
			Assert.Equal(parts, VSWorldData.partWarehouse.parts.Count);
			Assert.Equal("Not enough fragments", Play.Popup());
			VSWorldData.partFragment.Add(PartFragmentType.WeaponLight, 100);
			p.Do("PartWorkshopMsgBox.OnClickCreate WeaponLight");
			Assert.Equal(parts + 1, VSWorldData.partWarehouse.parts.Count);
			Assert.Equal(100 - VSConfig._.partCreateFragmentCost[(int)PartFragmentType.WeaponLight], VSWorldData.partFragment.Get(PartFragmentType.WeaponLight));
			// The design on offer, bought at once for bills.
			long bill = VSWorldData.account.bill;
			p.Do("PartWorkshopMsgBox.OnClickBuy 0");
			Assert.Equal(parts + 2, VSWorldData.partWarehouse.parts.Count);
			Assert.True(VSWorldData.account.bill < bill);
			p.Do("PartWorkshopMsgBox.OnClickClose", "VSWorldMapMenuPanel.OnClickPartWarehouse").Wait(1);
			PartWarehouseMsgBox box = Play.Find<PartWarehouseMsgBox>();
			long money = VSWorldData.account.money;
			box.content.GetChild(box.content.childCount - 1).GetComponent<Button>().onClick.Invoke();
			p.Do("PartWarehouseMsgBox.OnClickSell");
			Assert.Equal(parts + 1, VSWorldData.partWarehouse.parts.Count);
			Assert.True(VSWorldData.account.money > money);
			NoPartErrors(p);
		}
		using (Play p = new Play("VSWorldMap", save))
		{
			p.Wait(1);
			Assert.Equal(parts + 1, VSWorldData.partWarehouse.parts.Count);
			Assert.Single(VSWorldData.customUnit.unitIdList);
			NoPartErrors(p);
		}
	}
}
