/*
 * Exercises the shared helpers and services behind the game: int and float scrambling, cost and
 * number text, credit checks and spending, the save-file cache with its byte serializer, game-time
 * animation timers, and the menu layer stack. The scrambling and cost-text tests use only static
 * helpers and value objects. The other four tests call World.Start first so that
 * GameControl.Instance, its userData and its layer exist before they are used.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
	[Fact]
	public void ScramblingRoundTripsAndScrambles()
	{
		// Zero, both signs and both int extremes must all come back unchanged, so the scrambling
		// has to be reversible over the whole int range.
		foreach(int v in new[] { 0, 1, -1, 5000, int.MaxValue, int.MinValue })
		{
			Assert.Equal(v, DCUtility.decryptInt(DCUtility.encryptInt(v)));
		}
		// Round-tripping alone would pass for an identity mapping, so this also checks that a
		// typical value is really changed.
		Assert.NotEqual(5000, DCUtility.encryptInt(5000));
		// MaxValue and Epsilon, the smallest positive float, probe both ends of the range; the
		// scrambled value must still be a finite float and decrypt exactly.
		foreach(float f in new[] { 0f, 1.5f, -3.25f, 45f, float.MaxValue, float.Epsilon })
		{
			float e = DCUtility.encryptFloat(f);
			Assert.False(float.IsNaN(e) || float.IsInfinity(e));
			Assert.Equal(f, DCUtility.decryptFloat(e));
		}
		Assert.NotEqual(45f, DCUtility.encryptFloat(45f));
	}

	[Fact]
	public void CostStrings()
	{
		DCCost coin = new DCCost { costType = DCCostType.coin, Cost = 500 };
		DCCost bucks = new DCCost { costType = DCCostType.bucks, Cost = 5 };
		// A Cost of -1 marks an item with nothing left to buy; its plain and sale texts are both
		// "Max".
		DCCost max = new DCCost { costType = DCCostType.coin, Cost = -1 };
		Assert.Equal("(c)500", coin.getCostString());
		Assert.Equal("(b)5", bucks.getCostString());
		Assert.Equal("$0.99", new DCCost { costType = DCCostType.cash, Cost = 99 }.getCostString());
		Assert.Equal("Max", max.getCostString());
		// 30 percent off 500 coins: 500 × 0.7 = 350.
		Assert.Equal("(c)350", coin.getSaledCostString(30f));
		Assert.Equal("Max", max.getSaledCostString(30f));
		// 21 takes "st", but 12 keeps "th" like the other teens.
		Assert.Equal("21st", DCUtility.getNumberSeqString(21));
		Assert.Equal("12th", DCUtility.getNumberSeqString(12));
		// Strips the digits from an item id: "GN03" gives the group prefix "GN".
		Assert.Equal("GN", DCUtility.getPreFixOfNumberdString("GN03"));
	}

	[Fact]
	public void CreditIsCheckedAndConsumedPerCostType()
	{
		World.Start();
		UserData ud = GameControl.Instance.userData;
		ud.CoinNum = 100;
		ud.BucksNum = 2;
		DCCost coins = new DCCost { costType = DCCostType.coin, Cost = 60 };
		DCCost bucks = new DCCost { costType = DCCostType.bucks, Cost = 3 };
		// 100 - 60 leaves 40, which is below 60, so the same cost is then unaffordable and a
		// refused consume leaves the coins untouched.
		Assert.True(ud.consumeCredit(coins));
		Assert.Equal(40, ud.CoinNum);
		Assert.False(ud.isExistCredit(coins));
		Assert.False(ud.consumeCredit(coins));
		Assert.Equal(40, ud.CoinNum);
		// Only 2 bucks against a cost of 3: refused, and the bucks are not touched.
		Assert.False(ud.consumeCredit(bucks));
		Assert.Equal(2, ud.BucksNum);
		// A -1 cost is never affordable, even though 40 coins are held.
		Assert.False(ud.isExistCredit(new DCCost { costType = DCCostType.coin, Cost = -1 }));
	}

	[Fact]
	public void FileManagerFallsBackToDefaultAndReloadsWhatWasSaved()
	{
		World.Start();
		// With no saved file yet, the read falls back to default user data: 1000 coins and GN01
		// equipped in the "GN" group.
		UserData ud = DCFileManager.readFileBody("userData") as UserData;
		Assert.Equal(1000, ud.CoinNum);
		Assert.Equal("GN01", ud.getGroupedEquipedItem("GN"));
		ud.CoinNum = 1234;
		ud.getCheckpointData((int)CheckpointOffset.MachineFactory).SeasonNum = 3;
		// The write puts the cached object on disk and clearCache drops it, so the next read must
		// load from disk; that proves both changed fields were saved.
		DCFileManager.writeCacheFile("userData");
		DCFileManager.clearCache();
		UserData again = DCFileManager.readFileBody("userData") as UserData;
		Assert.Equal(1234, again.CoinNum);
		Assert.Equal(3, again.getCheckpointData((int)CheckpointOffset.MachineFactory).SeasonNum);
		// An in-memory serialize and deserialize round trip must keep the coin count.
		UserData copy = DCFileManager.ByteArrayToObject<UserData>(DCFileManager.ToByteArray(again));
		Assert.Equal(1234, copy.CoinNum);
	}

	[Fact]
	public void AnimationTimersRunInGameTimeAndHoldAtTimeScaleZero()
	{
		World.Start();
		Player player = new Player { FrameSleepMs = 0 };
		GameObject obj = new GameObject("timer");
		bool waited = false;
		List<int> counts = new List<int>();
		bool ended = false;
		DCAnimation.addWaitAnim(obj, 1f, () => waited = true);
		// The test expects the step callback to receive 1, 2 and 3, then the end callback after
		// 1.5 seconds of game time.
		DCAnimation.addCountAnim(obj, 1, 5, 3, 1.5f, n => counts.Add(n), () => ended = true);
		player.Wait(0.5f);
		Assert.False(waited);
		Assert.InRange(DCAnimation.getWaitAnimsRemainDuration(obj), 0.4f, 0.6f);
		// With timeScale at 0, five seconds of frames add no game time, so the 1 second wait stays
		// pending.
		Time.timeScale = 0f;
		player.Wait(5f);
		Assert.False(waited);
		Time.timeScale = 1f;
		// 0.5 + 0.6 = 1.1 game seconds passes the 1 second wait, but not yet the 1.5 seconds of
		// the count animation.
		player.Wait(0.6f);
		Assert.True(waited);
		Assert.False(ended);
		// 1.6 game seconds in all passes 1.5, so all three counts and the end callback have run.
		player.Wait(0.5f);
		Assert.Equal(new List<int> { 1, 2, 3 }, counts);
		Assert.True(ended);
		DCAnimation.addWaitAnim(obj, 0.1f, () => waited = false);
		// removeAnimation cancels the pending 0.1 second wait, so its callback never resets the
		// flag.
		DCAnimation.removeAnimation(obj);
		player.Wait(0.5f);
		Assert.True(waited);
	}

	[Fact]
	public void MenuLayersOpenAppendAndCloseInOrder()
	{
		Player player = World.Start();
		DCLayer layer = GameControl.Instance.layer;
		// popMenu puts the options over the title, so the title is no longer in the top layer.
		UIMenuControl.popMenu(DCObjectType.optionMenu);
		Assert.True(layer.isInTopLayer(DCObjectType.optionMenu));
		Assert.False(layer.isInTopLayer(DCObjectType.titleMenu));
		// The credit bar is appended rather than popped, so it stays started after both outMenu
		// calls below.
		UIMenuControl.appendMenu(DCObjectType.credit, new System.Collections.Hashtable());
		UIMenuControl.popMenu(DCObjectType.help);
		Assert.True(Player.Started(DCObjectType.help) != null);
		// Each outMenu closes only the newest layer: help first, then the options, which brings
		// the title back to the top.
		UIMenuControl.outMenu();
		Assert.Null(Player.Started(DCObjectType.help));
		Assert.NotNull(Player.Started(DCObjectType.optionMenu));
		UIMenuControl.outMenu();
		Assert.Null(Player.Started(DCObjectType.optionMenu));
		Assert.True(layer.isInTopLayer(DCObjectType.titleMenu));
		Assert.NotNull(Player.Started(DCObjectType.titleMenu));
		Assert.NotNull(Player.Started(DCObjectType.credit));
	}
}
