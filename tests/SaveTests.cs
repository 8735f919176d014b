/*
 * Checks that what the game writes to its save folder reads back unchanged on the next launch,
 * both with and without encryption. It also checks that older saves are upgraded on launch and
 * stay right on a second launch, and that money changes reach the disk at once. Snapshot turns
 * every save object into XML text, so two launches compare as strings. SetEncryption switches the
 * file layer and DataUtils together, and each restart is a new Play on the earlier folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SaveTests
{
	// Every save object the game keeps, as the XML it would write, plus the settings kept in PlayerPrefs.
	static Dictionary<string, string> Snapshot()
	{
		Dictionary<string, string> s = new Dictionary<string, string>();
		s["fleet"] = Xml(VSWorldData.fleet);
		s["fleetInUse"] = Xml(VSWorldData.fleetInUse);
		s["info"] = Xml(VSWorldData.info);
		s["tech"] = Xml(VSWorldData.tech);
		s["driver"] = Xml(VSWorldData.driver);
		s["account"] = Xml(VSWorldData.account);
		s["missionPass"] = Xml(VSWorldData.missionPass);
		s["dialogPlay"] = Xml(VSWorldData.dialogPlay);
		s["research"] = Xml(VSWorldData.reserach.researchItems);
		s["settlement"] = Xml(VSWorldData.settlement);
		s["endless"] = Xml(VSWorldData.endless);
		s["shop"] = Xml(VSWorldData.shopList);
		s["partWarehouse"] = Xml(VSWorldData.partWarehouse);
		s["partFragment"] = Xml(VSWorldData.partFragment);
		s["partProduct"] = Xml(VSWorldData.partProduct);
		s["exp"] = Xml(VSWorldData.exp);
		s["gameSetting"] = Xml(VSGameSetting.instance);
		// These settings are kept in PlayerPrefs and have no save object, so three of them are
		// joined into one string.
		s["settings"] = VSSetting.isHard + " " + VSSetting.missionSelect + " " + (bool)VSOption.soundEnable;
		string units = string.Empty;
		// Unit ids are sorted, so the text does not depend on the order of the list after loading.
		List<int> ids = new List<int>(VSWorldData.customUnit.unitIdList);
		ids.Sort();
		foreach (int id in ids)
			units += id + ":" + VSWorldData.customUnit.GetUnitDoc(id).OuterXml + "\n";
		s["customUnits"] = units;
		return s;
	}

	static string Xml<T>(T data)
	{
		return System.Text.Encoding.UTF8.GetString(CibaXmlSerialize.Serialize(data));
	}

	static long SavedMoney()
	{
		// Reads the account file from the save folder rather than from memory, so a match proves
		// the money was written.
		return DataUtils.LoadDataFromSave<VSPlayerAccountData>(VSPlayerAccountData.filename).money;
	}

	static void SetEncryption(bool on)
	{
		CibaXmlFile.encryption = on;
		// The private DataUtils flag is set by reflection along with CibaXmlFile's, so both layers
		// read and write the same form.
		typeof(DataUtils).GetField("encryption", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, on);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void EverySaveReadsBackTheSameAfterRestart(bool encryption)
	{
		SetEncryption(encryption);
		try
		{
			Dictionary<string, string> before;
			string dir;
			using (Play p = new Play("VSMainMenu"))
			{
				dir = p.saveDir;
				// The daily sign-in and mute are pressed so that the account and the sound setting
				// differ from a new save's.
				p.Wait(1).Do("VSMainMenu.OnClickDailySign").Wait(1).Do("VSMsgBoxSign.OnClickDailySign", "VSMainMenu.OnClickMute");
				VSSetting.isHard = true;
				VSGameSetting.instance.driverGiveupMsgShown = true;
				VSGameSetting.Save();
				VSWorldData.dialogPlay.AddStoryPlay("SaveTest");
				VSWorldData.partFragment.Add(PartFragmentType.ShieldGen, 5);
				VSWorldData.fleet.GetUnitInfo("Human_Fighter").level = 4;
				VSWorldData.reserach.Add("Human_Frigate", 7);
				VSWorldData.driver.GetOrNew("Human_Fighter").drivers[0].state = VSUnitDriverSlotState.Empty;
				VSWorldData.missionPass.GetPassData(1, 0).star = "110";
				VSWorldData.tech.LevelUpTech(VSTechType.LightAttackAdd);
				VSWorldData.shopList.Get("SaveTest").boughtCount = 2;
				// This is a second custom unit beside the one made for a new player, so the count
				// is 2 and its file is Unit/2.
				CustomUnitTemplateDefine.CreateUnit("Human_Mini");
				// Everything is written before the snapshot, so the snapshot is what the disk
				// holds.
				VSWorldData.SaveAll();
				before = Snapshot();
				Assert.Equal(2, VSWorldData.customUnit.unitIdList.Count);
				p.NoErrors();
			}
			// Encrypted saves end in .d and plain ones in .xml; no file of the other kind may
			// appear anywhere in the folder.
			string ext = encryption ? ".d" : ".xml";
			Assert.True(File.Exists(Path.Combine(dir, "VSPlayerAccount" + ext)));
			Assert.True(File.Exists(Path.Combine(dir, "Unit", "2" + ext)));
			Assert.Empty(Directory.GetFiles(dir, encryption ? "*.xml" : "*.d", SearchOption.AllDirectories));

			using (Play p = new Play("VSMainMenu", dir))
			{
				p.Wait(1);
				Dictionary<string, string> after = Snapshot();
				foreach (KeyValuePair<string, string> pair in before)
					Assert.True(pair.Value == after[pair.Key], pair.Key + ":\n" + pair.Value + "\n---\n" + after[pair.Key]);
				p.NoErrors();
			}
		}
		finally
		{
			// Whatever the outcome, encryption is switched back on for the tests that follow.
			SetEncryption(true);
		}
	}

	// Hand-made saves of versions 1.4 (no version file) and 1.5, from what VSDataTransfer_1_5 and _1_6 read.
	[Theory]
	[InlineData("OldSave_1_4", 165)]
	[InlineData("OldSave_1_5", 5)]
	public void OlderSaveIsUpgradedOnLaunchOnce(string oldSave, int bossBlueprints)
	{
		// The save path is set before the fixture files are written, so WriteToSavePath puts them
		// in this fresh folder, each under its name without extension.
		string dir = Directory.CreateTempSubdirectory("vsold").FullName;
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Data", oldSave)))
			CibaXmlFile.WriteToSavePath(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));

		// The first launch upgrades the save; the second must find the same values.
		for (int launch = 0; launch < 2; launch++)
		{
			using (Play p = new Play("VSMainMenu", dir))
			{
				p.Wait(1);
				// The version file holds the current version after either launch.
				Assert.Equal(VSConst.version, CibaXmlSerialize.LoadFromSavePath<VSDataVersion>(VSDataVersion.filename).version);
				Assert.Equal(12345, VSWorldData.account.money);
				Assert.Equal(1, VSWorldData.fleet.GetSkillInfo("BaseLaser").level);
				Assert.NotNull(VSWorldData.fleet.GetTurretInfo("Human_TurretNormal"));
				// The boss blueprint count depends on the fixture: 165 from the 1.4 save and 5
				// from the 1.5 one.
				Assert.Equal(bossBlueprints, VSWorldData.reserach["Human_Boss2"]);
				Assert.False(VSWorldData.driver.ContainsKey("BaseHumanBoss2"));
				Assert.False(VSWorldData.reserach.researchItems.ContainsKey("BaseHumanBoss2"));
				// The older VSResearch file (1.4 save) is merged into VSResearch2 once and deleted.
				Assert.False(DataUtils.ExistsFileInSave("VSResearch"));
				if (oldSave == "OldSave_1_4")
				{
					Assert.Equal(40, VSWorldData.reserach["Human_Frigate"]);
					Assert.True(VSWorldData.reserach.IsResearchComplete("Human_TurretMissile"));
				}
				p.NoErrors();
			}
		}
	}

	[Fact]
	public void MoneyFromSignInSettlementLossAndDriverIsInTheNextSave()
	{
		string dir;
		using (Play p = new Play("VSMainMenu"))
		{
			dir = p.saveDir;
			p.Wait(1);
			long money = VSWorldData.account.money;
			p.Do("VSMainMenu.OnClickDailySign").Wait(1).Do("VSMsgBoxSign.OnClickDailySign");
			Assert.True(VSWorldData.account.money > money);
			Assert.Equal(VSWorldData.account.money, SavedMoney());

			money = VSWorldData.account.money;
			VSWorldData.settlement.settlements[0].isOn = true;
			VSWorldData.settlement.settlements[0].money = 300;
			// Collecting a settlement worth 300 adds exactly 300, and the new total is on disk at
			// once.
			VSWorldData.settlement.CollectMoney();
			Assert.Equal(money + 300, VSWorldData.account.money);
			Assert.Equal(VSWorldData.account.money, SavedMoney());
			p.NoErrors();
		}

		// A battle launched directly on the same folder: BaseDestroy of base 0, with 400 battle
		// money set, credits 200.
		using (Play p = new Play("VSBattle", dir))
		{
			p.Wait(2);
			long money = VSWorldData.account.money;
			VS2BattleMain.instance.moneyBattleGet = 400;
			p.Do("VS2BattleMain.BaseDestroy 0").Wait(3);
			Assert.Equal(money + 200, VSWorldData.account.money);
			Assert.Equal(VSWorldData.account.money, SavedMoney());
		}

		using (Play p = new Play("VSFleet", dir))
		{
			p.Wait(1);
			long money = VSWorldData.account.money;
			VSWorldData.fleet.GetUnitInfo("Human_Fighter").level = 10;
			VS2GenericSource source = new VS2GenericSource { type = GenericType.Unit, name = "Human_Fighter", genericName = "Human_Fighter" };
			CibaModalDialogManager.ShowOld("MessageBoxDriverUp").GetComponent<VSMsgBoxDriverUp>().Init(source);
			// Tapping the slot of a level 10 unit unlocks it for money, and the lower total is
			// saved at once.
			Play.Find<VSDriverItem>().OnPointerDown(new PointerEventData(EventSystem.current));
			Assert.Equal(VSUnitDriverSlotState.Empty, VSWorldData.driver.GetOrNew("Human_Fighter").drivers[0].state);
			Assert.True(VSWorldData.account.money < money);
			Assert.Equal(VSWorldData.account.money, SavedMoney());
			p.NoErrors();
		}
	}
}
