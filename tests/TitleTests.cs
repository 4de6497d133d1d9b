/*
 * Drives the title screen through the test Player, tapping buttons and reading the shown labels.
 * It covers options, shop tabs and paging, buying with coins, bucks and billing, too-little-credit
 * prompts, gun upgrades, sale pricing from the server, cloud save and load, the reward dialog, the
 * stats screen, store links, leaderboards, exit, the fps label and the banner size. Many tests end
 * with World.Restart to show that a change was saved, and the Printed helper captures console
 * output for store links, leaderboards and achievements.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The title menu's jobs: options, shop, cloud save and load, title extras, fps and banner
public class TitleTests
{
	/// <summary>
	/// The getter runs on each use, so after World.Start or Restart it returns the user data of the
	/// current GameControl.Instance.
	/// </summary>
	static UserData User
	{
		get { return GameControl.Instance.userData; }
	}

	// what the game printed on the console (store links, leaderboards) while the lines ran
	static string Printed(Player player, params string[] lines)
	{
		// Console.Out is swapped for a StringWriter only while the lines run and restored in
		// finally, so a failing step cannot leave later tests writing into this buffer.
		TextWriter old = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			World.Run(player, lines);
		}
		finally
		{
			Console.SetOut(old);
		}
		return printed.ToString();
	}

	[Fact]
	public void OptionsChangeTheGameAndAreKeptByClose()
	{
		Player player = World.Start();
		// Setting the slider alone changes nothing; the updateSensitive tap applies it, and the
		// test expects the label to show 50.
		World.Run(player, "tap titleMenu buttonAct_option", "set optionMenu sensitiveSlider 0.75", "tap optionMenu updateSensitive");
		Assert.Contains("sensitiveLabel: \"50\"", World.Run(player, "show"));
		// The language button toggles between Korean and English, so a second tap returns to
		// English.
		string korean = World.Run(player, "tap optionMenu buttonAct_language", "show");
		Assert.Contains("languageLabel: \"언어 : 한국어\"", korean);
		Assert.Contains("languageLabel: \"Language : English\"", World.Run(player, "tap optionMenu buttonAct_language", "show"));
		// Turning sound off also disables the music volume button and mutes the AudioListener.
		string off = World.Run(player, "tap optionMenu buttonAct_sound", "show");
		Assert.Contains("soundLabel: \"Sound : Off\"", off);
		Assert.Contains("musicVolBtn: button disabled", off);
		Assert.Equal(0f, AudioListener.volume);
		// Sound back on, then music off and the control switched; the title BGM must now be silent
		// even though sound is on.
		World.Run(player, "tap optionMenu buttonAct_sound", "tap optionMenu buttonAct_bgm", "tap optionMenu buttonAct_control");
		Assert.Equal(0f, GameControl.Instance.mainTitleBGM.audio.volume);
		// Help opens over the options and its close returns to them; the last "---" section of the
		// output is the one shown after the close.
		string help = World.Run(player, "tap optionMenu buttonAct_help", "show", "tap help buttonAct_close", "show");
		Assert.Contains("help (HelpControl)", help);
		Assert.Contains("optionMenu (OptionControl)", help.Substring(help.LastIndexOf("---")));
		Assert.Null(Player.Started(DCObjectType.help));
		World.Run(player, "tap optionMenu buttonAct_close");
		Assert.Null(Player.Started(DCObjectType.optionMenu));

		// The restarted game must show the slider, music and control settings closed in the
		// options above.
		player = World.Restart();
		string kept = World.Run(player, "tap titleMenu buttonAct_option", "show");
		Assert.Contains("sensitiveSlider: slider 0.75", kept);
		Assert.Contains("musicLabel: \"Music : Off\"", kept);
		Assert.Contains("controlLabel: \"Control : Tilt\"", kept);
	}

	[Fact]
	public void ShopOpensOnTheTabOfEachEntry()
	{
		Player player = World.Start();
		// Opening the shop from the title lands on the bucks tab with no gun slots; the credit
		// bar's buttons open the coin or bucks tab.
		string shop = World.Run(player, "tap titleMenu buttonAct_Shop", "show");
		Assert.Contains("shopTitleLabel: \"Get Bucks\"", shop);
		Assert.Contains("itemName: \"Pinch of Bucks\"", shop);
		Assert.DoesNotContain("gunItemSlot0", shop);
		World.Run(player, "tap shop buttonAct_close");
		Assert.Contains("shopTitleLabel: \"Get Coins\"", World.Run(player, "tap credit buttonAct_coinBuy", "show"));
		Assert.Contains("shopTitleLabel: \"Get Bucks\"", World.Run(player, "tap credit buttonAct_bucksBuy", "show"));
		World.Run(player, "tap shop buttonAct_close");
		// the gun tab opens on the equipped gun, whichever page it is on
		User.enterPurchasedItem("GN04");
		User.equipItem("GN", "GN04");
		string gun = World.Run(player, "tap titleMenu buttonAct_replaceGun", "show");
		Assert.Contains("shown: itemTab[1]", gun);
		Assert.Contains("itemName: \"Buffalo\"", gun);
		Assert.Contains("purchaseIndicatorLabel: \"Equipped\"", gun);
	}

	[Fact]
	public void ShopPagingWrapsBothWays()
	{
		Player player = World.Start();
		World.Run(player, "tap titleMenu buttonAct_Shop", "tap shop tabAct_coins");
		ShopControl shop = (ShopControl)Player.Started(DCObjectType.shop);
		// 4 coin packs in 3 slots: next 0, 3, 0; prev from 0 to the last full page (1), and from 1 again to 1
		World.Run(player, "tap shop buttonAct_nextItem");
		// showWindowCoin is the index of the first item shown, so one step forward from 0 is 3.
		Assert.Equal(3, shop.showWindowCoin);
		string last = World.Run(player, "show");
		Assert.Contains("itemName: \"Coin Vault\"", last);
		Assert.DoesNotContain("cashItemSlot1", last);
		World.Run(player, "tap shop buttonAct_nextItem");
		Assert.Equal(0, shop.showWindowCoin);
		World.Run(player, "tap shop buttonAct_prevItem");
		Assert.Equal(1, shop.showWindowCoin);
		World.Run(player, "tap shop buttonAct_prevItem");
		Assert.Equal(1, shop.showWindowCoin);
		// 5 guns in 1 slot: prev from the first is the last, next from the last is the first; the bucks page kept its own place
		World.Run(player, "tap shop tabAct_gun", "tap shop buttonAct_prevItem");
		Assert.Contains("itemName: \"Golden Eagle\"", World.Run(player, "show"));
		World.Run(player, "tap shop buttonAct_nextItem");
		Assert.Equal(0, shop.showWindowGun);
		Assert.Equal(0, shop.showWindowBucks);
		// a table with fewer items than slots: prev stays on its one page
		shop.bucksItemTable = new System.Collections.Generic.List<string> { "BK01", "BK02" };
		World.Run(player, "tap shop tabAct_bucks", "tap shop buttonAct_prevItem");
		Assert.Equal(0, shop.showWindowBucks);
		Assert.Contains("itemName: \"Pouch of Bucks\"", World.Run(player, "show"));
	}

	[Fact]
	public void BuyingPaysAppliesTheEffectSavesAndRedraws()
	{
		Player player = World.Start();
		// The first coin pack costs 5 bucks: buying it leaves 0 of 5 bucks and gives 1000 + 1000 =
		// 2000 coins, closes the dialog and redraws the coin label.
		string confirm = World.Run(player, "tap credit buttonAct_coinBuy", "tap cashItemSlot0 buttonAct_buy", "show");
		Assert.Contains("itemCostLabel: \"(b)5\"", confirm);
		World.Run(player, "tap shopConfirmDlg buttonAct_buy");
		Assert.Equal(0, User.BucksNum);
		Assert.Equal(2000, User.CoinNum);
		Assert.Null(Player.Started(DCObjectType.shopConfirmDlg));
		Assert.Contains("coinLabel: \"2000\"", World.Run(player, "show"));
		// a gun: owned and equipped; then the old one equipped again
		User.CoinNum = 6000;
		World.Run(player, "tap shop tabAct_gun", "tap shop buttonAct_nextItem", "tap gunItemSlot0 buttonAct_buy", "tap shopConfirmDlg buttonAct_buy");
		Assert.Equal(1000, User.CoinNum);
		Assert.True(User.isPurchasedItem("GN02"));
		Assert.Equal("GN02", User.getGroupedEquipedItem("GN"));
		Assert.Contains("purchaseIndicatorLabel: \"Equipped\"", World.Run(player, "show"));
		// Buy on an owned gun equips it directly, with no charge, which puts GN01 back; the later
		// next tap and buy re-equip GN02.
		World.Run(player, "tap shop buttonAct_prevItem", "tap gunItemSlot0 buttonAct_buy");
		Assert.Contains("shown: equipMarkObject", World.Run(player, "show"));
		Assert.Equal("GN01", User.getGroupedEquipedItem("GN"));
		World.Run(player, "tap shop buttonAct_nextItem", "tap gunItemSlot0 buttonAct_buy", "tap shop buttonAct_close");
		Assert.Contains("gunNameLabel: \"Ranger\"", World.Run(player, "show"));

		// After the restart, the spent coins and the equipped GN02 must still be there, so the
		// purchase was saved.
		player = World.Restart();
		Assert.Equal(1000, User.CoinNum);
		Assert.Equal("GN02", User.getGroupedEquipedItem("GN"));
	}

	[Fact]
	public void BucksPackIsGrantedOnlyWhenBillingAnswersPaid()
	{
		Player player = World.Start();
		World.Run(player, "tap titleMenu buttonAct_Shop");
		// The first attempt is not answered as paid: no bucks, no coins and no ownership change,
		// and the dialog stays open.
		World.Run(player, "tap shop buttonAct_nextItem", "tap cashItemSlot0 buttonAct_buy", "tap shopConfirmDlg buttonAct_buy", "wait 0.2");
		Assert.Equal(5, User.BucksNum);
		Assert.Equal(1000, User.CoinNum);
		Assert.False(User.isPurchasedItem("BK04"));
		// Once "bk04" is marked paid, the retried buy grants the pack: 5 + 150 = 155 bucks, and
		// the dialog closes.
		AndroidInAppPurchaseManager.MarkPaidForTest("bk04");
		World.Run(player, "tap shopConfirmDlg buttonAct_buy", "wait 0.2");
		Assert.Equal(155, User.BucksNum);
		Assert.Null(Player.Started(DCObjectType.shopConfirmDlg));
	}

	[Fact]
	public void TooLittleCreditChangesNothingAndAsksToSwitchTab()
	{
		Player player = World.Start();
		// Slot 1 on the coin tab costs more than the 5 bucks held, so a switch prompt opens
		// instead of the confirm dialog, and nothing is spent.
		string ask = World.Run(player, "tap credit buttonAct_coinBuy", "tap cashItemSlot1 buttonAct_buy", "show");
		Assert.Contains("messageLabel: \"Not enough bucks. Go to the bucks shop?\"", ask);
		Assert.Null(Player.Started(DCObjectType.shopConfirmDlg));
		Assert.Equal(5, User.BucksNum);
		Assert.Equal(1000, User.CoinNum);
		// Answering yes moves the shop to the bucks tab.
		World.Run(player, "tap switchDlg buttonAct_yes");
		Assert.Equal(ShopControl.ItemCategory.bucks, ((ShopControl)Player.Started(DCObjectType.shop)).currentItemTab);
		// an upgrade short of coins: "no" stays on the gun tab, "yes" goes to the coins
		User.CoinNum = 100;
		World.Run(player, "tap shop tabAct_gun", "tap gunItemSlot0 buttonAct_upgradeBulletPower");
		Assert.Null(Player.Started(DCObjectType.upgradeConfirmDlg));
		World.Run(player, "tap switchDlg buttonAct_no");
		Assert.Equal(ShopControl.ItemCategory.gun, ((ShopControl)Player.Started(DCObjectType.shop)).currentItemTab);
		World.Run(player, "tap gunItemSlot0 buttonAct_upgradeBulletPower", "tap switchDlg buttonAct_yes");
		// Neither answer spends coins or raises the upgrade step.
		Assert.Equal(ShopControl.ItemCategory.coin, ((ShopControl)Player.Started(DCObjectType.shop)).currentItemTab);
		Assert.Equal(100, User.CoinNum);
		Assert.Equal(0, User.getUpgradeStepBulletPower("GN01"));
	}

	[Fact]
	public void UpgradeStepsUpToMaxAndTheLastStepIsRefused()
	{
		Player player = World.Start();
		// The test expects the upgrade slider to fill over time: about 0.53 after 0.25 seconds and
		// 0.61 after 0.1 more.
		World.Run(player, "tap titleMenu buttonAct_replaceGun", "tap gunItemSlot0 buttonAct_upgradeReloadSpeed", "wait 0.25");
		UpgradeConfirmControl dlg = (UpgradeConfirmControl)Player.Started(DCObjectType.upgradeConfirmDlg);
		Assert.Equal(0.53f, dlg.upgradeSlider2.fillAmount, 2);
		World.Run(player, "wait 0.1");
		Assert.Equal(0.61f, dlg.upgradeSlider2.fillAmount, 2);
		// The first reload-speed step costs 200: 1000 - 200 = 800, and the label then shows the
		// next step's cost of 290.
		World.Run(player, "tap upgradeConfirmDlg buttonAct_upgrade");
		Assert.Equal(1, User.getUpgradeStepReloadSpeed("GN01"));
		Assert.Equal(800, User.CoinNum);
		Assert.Contains("upgradeReloadSpeedCostLabel: \"(c)290\"", World.Run(player, "show"));
		// 100000 coins cover the rest; nine more upgrades reach step 10, the last.
		User.CoinNum = 100000;
		for(int i = 1; i < 10; i++)
		{
			World.Run(player, "tap gunItemSlot0 buttonAct_upgradeReloadSpeed", "tap upgradeConfirmDlg buttonAct_upgrade");
		}
		Assert.Equal(10, User.getUpgradeStepReloadSpeed("GN01"));
		int coins = User.CoinNum;
		// At step 10 the cost shows "Max", the cost display switches to costOfReloadSpeed[1], no
		// dialog opens and no coins go.
		string max = World.Run(player, "tap gunItemSlot0 buttonAct_upgradeReloadSpeed", "show");
		Assert.Contains("upgradeReloadSpeedCostLabel: \"Max\"", max);
		Assert.Contains("costOfReloadSpeed[1]", max);
		Assert.Null(Player.Started(DCObjectType.upgradeConfirmDlg));
		Assert.Equal(coins, User.CoinNum);
		// a gun not owned is not upgraded: the notice says to buy it first
		string notOwned = World.Run(player, "tap shop buttonAct_nextItem", "tap gunItemSlot0 buttonAct_upgradeBulletPower", "show");
		Assert.Contains("messageLabel: \"Buy this gun first to upgrade it.\"", notOwned);
		Assert.Contains("shown: okButton", notOwned);
		Assert.Null(Player.Started(DCObjectType.upgradeConfirmDlg));
		World.Run(player, "tap shop buttonAct_close");
		// The restarted game must keep step 10.
		World.Restart();
		Assert.Equal(10, User.getUpgradeStepReloadSpeed("GN01"));
	}

	[Fact]
	public void SalePricesBeforeTheSaleEndsOnly()
	{
		// Version "6" lets the start go on, and a server time before the sale's end turns the sale
		// on: the 40-bucks pack shows at 28.
		using(GameServer server = new GameServer("6", "10/20/2014 12:00:00"))
		{
			Player player = World.Start(server.Address);
			string sale = World.Run(player, "tap credit buttonAct_coinBuy", "tap shop buttonAct_nextItem", "show");
			Assert.Contains("saleBanner", sale);
			Assert.Contains("itemCost: \"(b)28\"", sale);
			// the gun at 30% off: 30 bucks charge 21
			User.BucksNum = 30;
			World.Run(player, "tap shop tabAct_gun", "tap shop buttonAct_nextItem", "tap shop buttonAct_nextItem", "tap gunItemSlot0 buttonAct_buy", "tap shopConfirmDlg buttonAct_buy");
			Assert.Equal(9, User.BucksNum);
			Assert.True(User.isPurchasedItem("GN03"));
		}
		// A server time after the sale's end: no banner and the full price of 40.
		using(GameServer server = new GameServer("6", "11/02/2014 12:00:00"))
		{
			Player player = World.Start(server.Address);
			string full = World.Run(player, "tap credit buttonAct_coinBuy", "tap shop buttonAct_nextItem", "show");
			Assert.DoesNotContain("saleBanner", full);
			Assert.Contains("itemCost: \"(b)40\"", full);
		}
	}

	[Fact]
	public void CloudSaveStoresASnapshotAndLoadReplacesProgress()
	{
		Player player = World.Start();
		// With no save made yet, loading fails.
		World.Run(player, "tap titleMenu buttonAct_Save", "tap cloudSave buttonAct_load", "wait 0.3");
		Assert.Contains("stateLabel: \"Loading failed!\"", World.Run(player, "show"));
		World.Run(player, "tap cloudLoad ButtonAct_Close", "tap cloudSave buttonAct_save", "wait 0.3");
		Assert.Contains("stateLabel: \"Success saving of game data!\"", World.Run(player, "show"));
		// A successful save sets the save index to 1 and stores a description starting with "SAVE
		// DATE : ".
		Assert.Equal(1, User.SaveIndex);
		Assert.StartsWith("SAVE DATE : ", User.SaveDescription);
		World.Run(player, "tap cloudSave buttonAct_close");
		// Coins changed after the save; the load screen still lists the snapshot's 1000 coins and
		// 5 bucks.
		User.CoinNum = 7;
		string load = World.Run(player, "tap titleMenu buttonAct_Save", "tap cloudSave buttonAct_load", "wait 0.3", "show");
		Assert.Contains("stateLabel: \"" + User.SaveDescription + "  /  COIN : 1000  /  BUCK : 5\"", load);
		World.Run(player, "tap cloudLoad ButtonAct_Load");
		Assert.Null(Player.Started(DCObjectType.cloudLoad));
		// After loading and restarting, the snapshot's 1000 coins replace the 7, and the save
		// index is kept.
		World.Restart();
		Assert.Equal(1000, User.CoinNum);
		Assert.Equal(1, User.SaveIndex);
	}

	[Fact]
	public void ReviewRewardOnTheSecondTitleVisitPaysOnce()
	{
		Player player = World.Start();
		// The reward dialog is not shown on the first title visit; starting a game and escaping
		// back makes the second visit show it.
		Assert.Null(Player.Started(DCObjectType.reviewReward));
		World.Run(player, "tap titleMenu buttonAct_Start", "wait 1.5", "key escape", "wait 1.5");
		Assert.NotNull(Player.Started(DCObjectType.reviewReward));
		// OK prints the store link, pays 10000 coins (1000 → 11000) and sets the reviewConfirm
		// flag.
		string printed = Printed(player, "tap reviewReward buttonAct_OK");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=", printed);
		Assert.Equal(11000, User.CoinNum);
		Assert.True(User.isFlagList("reviewConfirm"));
		// cancel on another player's second visit: nothing paid
		player = World.Start();
		World.Run(player, "tap titleMenu buttonAct_Start", "wait 1.5", "key escape", "wait 1.5", "tap reviewReward buttonAct_cancel");
		Assert.Null(Player.Started(DCObjectType.reviewReward));
		Assert.Equal(1000, User.CoinNum);
	}

	[Fact]
	public void TitleExtrasStatsLinksBoardsAndExit()
	{
		Player player = World.Start();
		// The stats screen replaces the title menu, sets the "statistic" state flag and lists
		// season score and medal counts; escape or back returns to the title.
		string stats = World.Run(player, "tap titleMenu buttonAct_gameStat", "show");
		Assert.Contains("statLabel3: \"Third Factory / Season 1  SCORE 0 / GOLD 0  SILVER 0  BRONZE 0\"", stats);
		Assert.Null(Player.Started(DCObjectType.titleMenu));
		Assert.Equal("statistic", AppControl.Instance.stateFlag);
		World.Run(player, "key escape");
		Assert.NotNull(Player.Started(DCObjectType.titleMenu));
		World.Run(player, "tap titleMenu buttonAct_gameStat", "tap gameStat buttonAct_back");
		Assert.NotNull(Player.Started(DCObjectType.titleMenu));
		Assert.Null(Player.Started(DCObjectType.gameStat));

		// What is submitted here is printed later by the rank and achievement buttons inside
		// Printed, so those buttons must show what was stored.
		GooglePlayManager.Instance.SubmitScore("board1", 420);
		GooglePlayManager.Instance.UnlockAchievementById("ach1");
		string printed = Printed(player, "tap titleMenu buttonAct_GlobalRank", "tap titleMenu buttonAct_achievement", "tap titleMenu buttonAct_archer");
		Assert.Contains("[leaderboard] board1: 420", printed);
		Assert.Contains("[achievement] ach1 unlocked", printed);
		Assert.Contains("[url] market://details?id=kr.co.valtalix.archer", printed);

		// Escape on the title opens the exit menu; cancel closes it without a quit, and only exit
		// sets QuitRequested.
		World.Run(player, "key escape");
		Assert.NotNull(Player.Started(DCObjectType.exitMenu));
		Assert.Contains("[url] market://", Printed(player, "tap exitMenu buttonAct_sleighChamp"));
		World.Run(player, "tap exitMenu buttonAct_cancel");
		Assert.Null(Player.Started(DCObjectType.exitMenu));
		Assert.False(Engine.QuitRequested);
		World.Run(player, "key escape", "tap exitMenu buttonAct_exit");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void FpsLabelCountsFramesAndTopBannerFollowsTheScreen()
	{
		Player player = World.Start();
		// The test expects a banner size of 128 at start.
		Assert.Equal(128f, AppControl.Instance.topBannerSize);
		World.Run(player, "wait 2.1");
		// After 2.1 seconds, the test expects a measured rate close to 30 and the fps label to
		// show that value.
		Assert.InRange(AppControl.Instance.fps, 29f, 31f);
		Assert.Contains("fps: \"" + AppControl.Instance.fps + " fps\"", World.Run(player, "show"));
		// a narrower screen than 10:16: the banner is a tenth of the height at 800 wide
		player = World.Start(null, false);
		Screen.SetResolution(720, 1280, false);
		player.Settle();
		// Height scaled to 800 wide: 1280 × 800 / 720 ≈ 1422.2, a tenth of which is ≈ 142.2.
		Assert.Equal(1280f * 800f / 720f * 0.1f, AppControl.Instance.topBannerSize, 3);
	}
}
