/*
 * Checks the launch path and the main menu. A fresh Play runs the first-launch story into the
 * tutorial battle, while a reopened save skips both and lands on the main menu. Other tests press
 * the main menu buttons and the mute toggle, read the stored effect-quality option, and follow the
 * main menu dialog chosen by condition. Settings and play records are checked across sessions that
 * reuse the first session's saveDir.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// First and later launch, the main menu's buttons, the options, dialogs and story by condition.
public class StartTests
{
	static bool Loaded()
	{
		// Reads Common's non-public static Loaded field through reflection; if the field is
		// renamed or made non-static, GetField returns null and the GetValue call throws.
		return (bool)typeof(Common).GetField("Loaded", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
	}

	[Fact]
	public void FirstLaunchShowsTheStoryThenLoadsTheTutorialBattle()
	{
		using (Play p = new Play())
		{
			p.Wait(2);
			Assert.True(Loaded());
			Assert.True(VSGameSetting.instance.firstPlay);
			VSMsgBoxStory story = Play.Find<VSMsgBoxStory>();
			string page = story.textContent.text;
			// The first page is CibaLocalization's S0, 0 text from Common.Story.
			Assert.Equal(CibaLocalization.GetEmptyIfNull(Common.Story, "S0", "0"), page);
			p.Do("VSMsgBoxStory.OnClickNext");
			Assert.NotEqual(page, story.textContent.text);
			// Next turns the page without leaving VSFirstLoading; only Skip moves on to the
			// battle.
			Assert.Equal("VSFirstLoading", p.Scene);
			p.Do("VSMsgBoxStory.OnClickSkip");
			p.Wait(3);
			Assert.Equal("VSBattle", p.Scene);
			// The skipped story loads mission 0 as the tutorial battle.
			Assert.True(VSSetting.tutorialBattle);
			Assert.Equal(0, VSSetting.missionSelect);
			p.NoErrors();
		}
	}

	[Fact]
	public void LaterLaunchLoadsEverythingAndShowsTheMainMenu()
	{
		string save;
		using (Play p = new Play())
		{
			save = p.saveDir;
			p.Wait(2);
			p.Do("VSMsgBoxStory.OnClickSkip");
			p.Wait(3);
			// Leaving the tutorial battle ends the first play.
			p.Do("VS2BattleMain.BattleQuit", "CibaModalDialog.OnClickExit Cancel");
			p.Wait(3);
			Assert.Equal("VSMainMenu", p.Scene);
			Assert.False(VSGameSetting.instance.firstPlay);
			p.NoErrors();
		}
		// Reopening at VSFirstLoading with this save runs the normal load: no story box, straight
		// to the main menu.
		using (Play p = new Play("VSFirstLoading", save))
		{
			p.Wait(3);
			Assert.True(Loaded());
			Assert.False(VSGameSetting.instance.firstPlay);
			Assert.Null(Play.Find<VSMsgBoxStory>());
			Assert.Equal("VSMainMenu", p.Scene);
			Assert.True(VSMainMenu.instance.mainMenu.activeSelf);
			p.Do("VSMainMenu.OnClickStartGame");
			p.Wait(3);
			Assert.Equal("VSWorldMap", p.Scene);
			p.NoErrors();
		}
	}

	[Fact]
	public void MainMenuButtonsOpenTheirParts()
	{
		using (Play p = new Play("VSMainMenu"))
		{
			p.Wait(1);
			VSMainMenu menu = VSMainMenu.instance;

			p.Do("VSMainMenu.OnClickShop");
			Assert.True(CibaModalDialogManager.IsInShown("MessageBoxShop"));
			// The shop box hides the main menu and shows panelState; closing it brings both back.
			Assert.False(menu.mainMenu.activeSelf);
			Assert.True(menu.panelState.activeSelf);
			p.Do("CibaModalDialog.OnClickExit Close");
			Assert.True(menu.mainMenu.activeSelf);
			Assert.False(menu.panelState.activeSelf);

			p.Do("VSMainMenu.OnClickDailySign");
			Assert.True(CibaModalDialogManager.IsInShown("MessageBoxDailySign"));
			Assert.False(menu.mainMenu.activeSelf);
			p.Do("CibaModalDialog.OnClickExit Close");
			Assert.True(menu.mainMenu.activeSelf);

			// The store answers unpaid: restoring gives no VIP.
			p.Do("VSMainMenu.OnClickRestore");
			Assert.False(VSWorldData.info.isVip);

			// Endless stays locked until mission 10 is passed.
			p.Do("VSMainMenu.OnClickEndless");
			Assert.Equal("Pass mission 1-10 to unlock endless mode", Play.Popup());
			p.Wait(2);
			// A locked endless press only shows the popup; the scene is unchanged after two
			// seconds.
			Assert.Equal("VSMainMenu", p.Scene);
			p.NoErrors();
			// One star on mission 10, set in memory without saving, is enough for the next press
			// to open VSEndless.
			VSWorldData.missionPass.SetStar(10, new[] { true, false, false });
			p.Do("VSMainMenu.OnClickEndless");
			p.Wait(3);
			Assert.Equal("VSEndless", p.Scene);
		}
	}

	[Fact]
	public void SoundOptionIsKeptAndStoredOptionsAreRead()
	{
		string save;
		using (Play p = new Play("VSMainMenu"))
		{
			save = p.saveDir;
			p.Wait(1);
			Assert.True(VSAudioPlayer.IsEnable());
			p.Do("VSMainMenu.OnClickMute");
			Assert.False(VSAudioPlayer.IsEnable());
			Assert.True(VSAudioPlayer.instance.bgmSource.mute);
			Assert.Equal(VSMainMenu.instance.spriteMuteOn, VSMainMenu.instance.imageMute.sprite);
			// The effect quality has no button; it is read from the stored options.
			Assert.Same(Resources.Load<GameObject>("Effect/High/Explode_Large"), StyleDefine.GetProtoType(Style.Human, "Explode_Large"));
			// The stored option set to 0 takes effect only in the next session, which then loads
			// effects from the folder without High.
			PlayerPrefs.SetInt("VSOption_highQualityFx", 0);
			p.NoErrors();
		}
		using (Play p = new Play("VSMainMenu", save))
		{
			p.Wait(1);
			Assert.False(VSAudioPlayer.IsEnable());
			Assert.True(VSAudioPlayer.instance.bgmSource.mute);
			Assert.Equal(VSMainMenu.instance.spriteMuteOn, VSMainMenu.instance.imageMute.sprite);
			Assert.Same(Resources.Load<GameObject>("Effect/Explode_Large"), StyleDefine.GetProtoType(Style.Human, "Explode_Large"));
			// Pressing mute again unmutes; the third session checks that this choice was stored
			// too.
			p.Do("VSMainMenu.OnClickMute");
			Assert.True(VSAudioPlayer.IsEnable());
			Assert.False(VSAudioPlayer.instance.bgmSource.mute);
			p.NoErrors();
		}
		using (Play p = new Play("VSMainMenu", save))
		{
			p.Wait(1);
			Assert.True(VSAudioPlayer.IsEnable());
			p.NoErrors();
		}
	}

	[Fact]
	public void MainMenuDialogShowsByConditionAndOnlyOnce()
	{
		string save;
		using (Play p = new Play("VSMainMenu"))
		{
			save = p.saveDir;
			p.Wait(1);
			// A fresh save shows the MainMenuFirst dialog on reaching the main menu, opened at its
			// first item.
			Assert.True(CibaModalDialogManager.IsInShown("MessageBoxVSDialog"));
			Assert.Equal(VSDialog.Find(VSDialogCondition.MainMenuFirst).dialogItems[0].content, Play.Find<VSMsgBoxDialog>().textContent.text);
			// Passing mission 1 ends the condition, the dialog unplayed.
			VSWorldData.missionPass.SetStar(1, new[] { true, false, false });
			VSWorldData.missionPass.Save();
		}
		using (Play p = new Play("VSMainMenu", save))
		{
			p.Wait(1);
			// The dialog no longer shows, yet Find still returns the stage, so it was not marked
			// played.
			Assert.False(CibaModalDialogManager.IsInShown("MessageBoxVSDialog"));
			Assert.NotNull(VSDialog.Find(VSDialogCondition.MainMenuFirst));
			p.NoErrors();
		}

		// A second fresh save plays the dialog to its end with one Next per item.
		using (Play p = new Play("VSMainMenu"))
		{
			save = p.saveDir;
			p.Wait(1);
			VSDialogStage stage = VSDialog.Find(VSDialogCondition.MainMenuFirst);
			for (int i = 0; i < stage.dialogItems.Length; i++)
				p.Do("VSMsgBoxDialog.OnClickNext");
			Assert.False(CibaModalDialogManager.IsInShown("MessageBoxVSDialog"));
			// Finishing the last item closes the box and records the stage as played, after which
			// Find returns null in the next session.
			Assert.True(VSWorldData.dialogPlay.IsPlayed(stage));
		}
		using (Play p = new Play("VSMainMenu", save))
		{
			p.Wait(1);
			Assert.False(CibaModalDialogManager.IsInShown("MessageBoxVSDialog"));
			Assert.Null(VSDialog.Find(VSDialogCondition.MainMenuFirst));
			p.NoErrors();
		}
	}
}
