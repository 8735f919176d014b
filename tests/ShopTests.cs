/*
 * Drives the shop box, store purchases, video items and the daily sign-in through Play sessions,
 * then checks VSWorldData's account, info and shop records. UI handlers are called either by name
 * with p.Do or directly on the found VSShopList. Many tests close the first Play and open a second
 * one on the same saveDir, so the later asserts read what was written to the save rather than what
 * is held in memory. Some sessions pass timeAheadSeconds or timeServer: false to move the clock or
 * remove network time, which is how the recovery, next-day and no-network branches are reached.
 * Each session checks p.NoErrors() after its asserts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The shop box (and its restore), the store and ad stand-ins, daily sign-in.
public class ShopTests
{
	// The shop box's items, as the list shows them.
	static string[] Items()
	{
		// Reads only the Text components under the list's content, so it sees just the tab that is
		// open; callers switch to the Other tab and wait briefly before calling it.
		return Play.Find<VSShopList>().content.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
	}

	/// <summary>
	/// Reads boughtCount from the shop record of that name; a refused or unpaid buy leaves it
	/// unchanged, which the tests use to tell a grant from a refusal.
	/// </summary>
	static int Bought(string shop)
	{
		return VSWorldData.shopList.Get(shop).boughtCount;
	}

	[Fact]
	public void BuyMoneyWithBillsFromTheStart()
	{
		string save;
		long money;
		using (Play p = new Play())
		{
			save = p.saveDir;
			// A Play with no scene starts a fresh save on the first-launch story; skipping it and
			// quitting the tutorial battle with Cancel is how this save reaches the main menu.
			p.Wait(2).Do("VSMsgBoxStory.OnClickSkip").Wait(5);
			p.Do("VS2BattleMain.BattleQuit", "CibaModalDialog.OnClickExit Cancel").Wait(5);
			Assert.Equal("VSMainMenu", p.Scene);
			p.Do("VSMainMenu.OnClickShop").Wait(1);
			p.Do("VSShopList.OnClickTab Other").Wait(0.1f);
			Assert.Contains(Items(), t => t.StartsWith("5000 money"));
			money = VSWorldData.account.money;
			long bill = VSWorldData.account.bill;
			p.Do("VSShopList.OnClickBuy Money1");
			Assert.Equal(money + 5000, VSWorldData.account.money);
			// Money1 trades 10 bills for 5000 money; together with the 40 bills checked after the
			// restart, the run started from 50 bills.
			Assert.Equal(bill - 10, VSWorldData.account.bill);
			p.NoErrors();
		}
		// Reopening the same saveDir at the main menu checks that the count, money and bills were
		// stored, not only changed in memory.
		using (Play p = new Play("VSMainMenu", save))
		{
			p.Wait(1);
			Assert.Equal(1, Bought("Money1"));
			Assert.Equal(money + 5000, VSWorldData.account.money);
			Assert.Equal(40, VSWorldData.account.bill);
			p.NoErrors();
		}
	}

	[Fact]
	public void RefusedWhenShortThenChestAndFuel()
	{
		using (Play p = new Play("VSMainMenu"))
		{
			p.Wait(1).Do("VSMainMenu.OnClickShop").Wait(1);
			// The handlers are called directly on the list so that money and fuel can be set
			// between buys.
			VSShopList list = Play.Find<VSShopList>();
			// 2000 money for a 3000 chest: refused.
			VSWorldData.account.money = 2000;
			list.OnClickBuy("ChestBlueprint");
			Assert.Equal(2000, VSWorldData.account.money);
			Assert.Equal(0, Bought("ChestBlueprint"));
			// A refused buy opens no chest box; the refusal shows as a popup whose text
			// Play.Popup() returns.
			Assert.False(CibaModalDialogManager.IsInShown("MessageBoxChest"));
			Assert.Equal("Not enough money", Play.Popup());
			VSWorldData.account.money = 5000;
			list.OnClickBuy("ChestBlueprint");
			// Success leaves 5000 - 3000 = 2000 and opens the chest box, which the following wait
			// lets settle.
			Assert.Equal(2000, VSWorldData.account.money);
			Assert.Equal(1, Bought("ChestBlueprint"));
			Assert.True(CibaModalDialogManager.IsInShown("MessageBoxChest"));
			p.Wait(1);

			// Fuel at its limit: refused; below it, bought up to the limit.
			Assert.Equal(VSWorldData.info.maxFuel, VSWorldData.info.fuel);
			list.OnClickBuy("Fuel");
			Assert.Equal(0, Bought("Fuel"));
			Assert.Equal("Fuel is full", Play.Popup());
			// Two below the limit: the buy fills only those two, and money drops from 2000 to
			// 1500, so this top-up cost 500.
			VSWorldData.info.fuel = VSWorldData.info.maxFuel - 2;
			list.OnClickBuy("Fuel");
			Assert.Equal(VSWorldData.info.maxFuel, VSWorldData.info.fuel);
			Assert.Equal(1500, VSWorldData.account.money);
			p.NoErrors();
		}
	}

	[Fact]
	public void StoreUnpaidGrantsNothingPaidGrantsVipGiftAndBills()
	{
		string save;
		using (Play p = new Play("VSMainMenu"))
		{
			save = p.saveDir;
			p.Wait(1);
			// Restore is asked while the store answers unpaid, so no VIP comes from it before the
			// purchases below.
			p.Do("VSMainMenu.OnClickRestore");
			p.Do("VSMainMenu.OnClickShop").Wait(1);
			VSShopList list = Play.Find<VSShopList>();
			long money = VSWorldData.account.money, bill = VSWorldData.account.bill;
			foreach (string shop in new[] { "Vip", "Bill1", "GiftNewbie" })
			{
				list.OnClickBuy(shop);
				// Each unpaid purchase leaves its count at 0 and the account unchanged; the
				// failure text is read from a CibaMessageBoxOK.
				Assert.Equal(0, Bought(shop));
			}
			Assert.False(VSWorldData.info.isVip);
			Assert.Equal(money, VSWorldData.account.money);
			Assert.Equal(bill, VSWorldData.account.bill);
			Assert.Contains("Payment failed", Play.Find<CibaMessageBoxOK>().GetComponentsInChildren<Text>().Select(t => t.text));

			// Each paid buy below is preceded by its own PayNextPurchaseForTest call.
			StoreStandIn.PayNextPurchaseForTest();
			list.OnClickBuy("Vip");
			Assert.True(VSWorldData.info.isVip);
			// VIP also raises maxFuel to 40.
			Assert.Equal(40, VSWorldData.info.maxFuel);
			StoreStandIn.PayNextPurchaseForTest();
			list.OnClickBuy("Bill1");
			Assert.Equal(bill + 60, VSWorldData.account.bill);
			StoreStandIn.PayNextPurchaseForTest();
			list.OnClickBuy("GiftNewbie");
			// The newbie gift adds 100 bills on top of Bill1's 60, plus 20000 money.
			Assert.Equal(bill + 160, VSWorldData.account.bill);
			Assert.Equal(money + 20000, VSWorldData.account.money);
			// Bought once: the gift and VIP are refused before the store is asked.
			int asked = p.log.Count(l => l.StartsWith("Store: purchase"));
			list.OnClickBuy("GiftNewbie");
			list.OnClickBuy("Vip");
			// Counting the store log lines before and after shows the store was not asked again.
			Assert.Equal(asked, p.log.Count(l => l.StartsWith("Store: purchase")));
			Assert.Equal(1, Bought("GiftNewbie"));
			Assert.Equal(1, Bought("Vip"));
			p.NoErrors();
		}
		using (Play p = new Play("VSMainMenu", save))
		{
			p.Wait(1);
			// After the restart, VIP and Bill1's count are read back from the save.
			Assert.True(VSWorldData.info.isVip);
			Assert.Equal(1, Bought("Bill1"));
			p.NoErrors();
		}
	}

	[Fact]
	public void VideoItemsRecoverWithTime()
	{
		string save;
		using (Play p = new Play("VSMainMenu"))
		{
			save = p.saveDir;
			p.Wait(1).Do("VSMainMenu.OnClickShop").Wait(1);
			p.Do("VSShopList.OnClickTab Other").Wait(0.1f);
			// A fresh save shows 0/3 with the next recovery just under 30 minutes away.
			Assert.Contains(Items(), t => t.StartsWith("Free money 0/3") && t.Contains("Next in 29:"));
			long money = VSWorldData.account.money;
			// A fresh save starts at 0/3: not recovered yet.
			p.Do("VSShopList.OnClickBuy MoneyVideo");
			Assert.Equal(money, VSWorldData.account.money);
			Assert.Equal("Not recovered yet", Play.Popup());
			// A purchase saves the shop records, the recovery start among them.
			p.Do("VSShopList.OnClickBuy Money1");
			p.NoErrors();
		}
		// 3700 seconds is 61 min 40 s past the saved recovery start, long enough for two
		// recoveries, so 2/3 shows.
		using (Play p = new Play("VSMainMenu", save, timeAheadSeconds: 3700))
		{
			p.Wait(2).Do("VSMainMenu.OnClickShop").Wait(1);
			p.Do("VSShopList.OnClickTab Other").Wait(0.1f);
			Assert.Contains(Items(), t => t.StartsWith("Free money 2/3"));
			long money = VSWorldData.account.money;
			p.Do("VSShopList.OnClickBuy MoneyVideo");
			Assert.Equal(money + 1000, VSWorldData.account.money);
			// The money video plays the rewarded ad, which is logged, and pays 1000; the chest
			// video then opens the chest box.
			Assert.Contains("Ads: rewarded video watched", p.log);
			p.Do("VSShopList.OnClickBuy ChestVideo");
			Assert.Equal(1, Bought("ChestVideo"));
			Assert.True(CibaModalDialogManager.IsInShown("MessageBoxChest"));
			p.Wait(1);
			p.NoErrors();
		}
		using (Play p = new Play("VSMainMenu", save, timeServer: false))
		{
			p.Wait(2).Do("VSMainMenu.OnClickShop").Wait(1);
			p.Do("VSShopList.OnClickTab Other").Wait(0.1f);
			// Without network time the count stays at 1/3, what the money video left, the timer
			// shows --:-- and the video buy is refused.
			Assert.Contains(Items(), t => t.StartsWith("Free money 1/3") && t.Contains("--:--"));
			long money = VSWorldData.account.money;
			p.Do("VSShopList.OnClickBuy MoneyVideo");
			Assert.Equal(money, VSWorldData.account.money);
			Assert.Equal("Network error", Play.Popup());
			p.NoErrors();
		}
	}

	[Fact]
	public void SignTodoTipShowsUntilSigned()
	{
		string save;
		using (Play p = new Play("VSMainMenu"))
		{
			save = p.saveDir;
			p.Wait(1);
			// Hidden before mission 1 is passed.
			Assert.False(Play.Find<VSSignTodoTips>().GetComponent<Image>().enabled);
			// Marking mission 1 passed and saving makes the tip show in the next session.
			VSWorldData.missionPass.SetStar(1, new[] { true });
			VSWorldData.missionPass.Save();
			p.NoErrors();
		}
		using (Play p = new Play("VSMainMenu", save))
		{
			p.Wait(1);
			Assert.True(Play.Find<VSSignTodoTips>().GetComponent<Image>().enabled);
			// Signing through the sign box and closing it with OK hides the tip at once.
			p.Do("VSMainMenu.OnClickDailySign").Wait(1).Do("VSMsgBoxSign.OnClickDailySign", "CibaModalDialog.OnClickExit OK").Wait(1);
			Assert.False(Play.Find<VSSignTodoTips>().GetComponent<Image>().enabled);
			p.NoErrors();
		}
	}

	[Fact]
	public void DailySignTodayWithVideoBonus()
	{
		string save;
		using (Play p = new Play("VSMainMenu"))
		{
			save = p.saveDir;
			p.Wait(1).Do("VSMainMenu.OnClickDailySign").Wait(1);
			long money = VSWorldData.account.money;
			// The video bonus needs today's sign.
			p.Do("VSMsgBoxSign.OnClickViewVideo");
			Assert.Equal(money, VSWorldData.account.money);
			// Sign, video, sign, video: together the four clicks add 4000; the same-day session
			// below shows that repeats add nothing.
			p.Do("VSMsgBoxSign.OnClickDailySign", "VSMsgBoxSign.OnClickViewVideo", "VSMsgBoxSign.OnClickDailySign", "VSMsgBoxSign.OnClickViewVideo");
			Assert.Equal(money + 4000, VSWorldData.account.money);
			p.NoErrors();
		}
		using (Play p = new Play("VSMainMenu", save))
		{
			// Same day: already signed.
			p.Wait(1).Do("VSMainMenu.OnClickDailySign").Wait(1);
			long money = VSWorldData.account.money;
			p.Do("VSMsgBoxSign.OnClickDailySign", "VSMsgBoxSign.OnClickViewVideo");
			Assert.Equal(money, VSWorldData.account.money);
			// The sign button stays visible but is disabled for the rest of the day.
			Assert.False(Play.Find<VSMsgBoxSign>().buttonSign.interactable);
			p.NoErrors();
		}
		using (Play p = new Play("VSMainMenu", save, timeAheadSeconds: 86400))
		{
			// The next day: a one-day streak gives the second reward.
			p.Wait(1).Do("VSMainMenu.OnClickDailySign").Wait(1);
			long money = VSWorldData.account.money;
			// A day later the button is enabled again.
			Assert.True(Play.Find<VSMsgBoxSign>().buttonSign.interactable);
			p.Do("VSMsgBoxSign.OnClickDailySign");
			Assert.Equal(money + VSConst.signMoney[1], VSWorldData.account.money);
			p.NoErrors();
		}
		using (Play p = new Play("VSMainMenu", save, timeServer: false))
		{
			// Without network time the box closes itself.
			p.Wait(1).Do("VSMainMenu.OnClickDailySign").Wait(1);
			Assert.False(CibaModalDialogManager.IsInShown("MessageBoxDailySign"));
			p.NoErrors();
		}
		using (Play p = new Play("VSMainMenu", save, timeAheadSeconds: 86400))
		{
			// The signs are kept.
			p.Wait(1).Do("VSMainMenu.OnClickDailySign").Wait(1);
			// Still one day past the save: the sign made in the third session was stored, and the
			// no-network session in between did not undo it.
			Assert.False(Play.Find<VSMsgBoxSign>().buttonSign.interactable);
		}
	}
}
