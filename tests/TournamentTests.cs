// Tournament and results typed as a new player would, the ranking rules, and the helpers that play a round.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>
/// Drives the game only through World.Run command lines (tap, wait, key, touch, show) and asserts
/// on the printed show dump and on GameControl state; every helper below assumes World.Start or
/// World.Restart has already built the game.
/// </summary>
public class TournamentTests
{
	/// <summary>
	/// Read on each access rather than cached, so after World.Restart these follow whatever
	/// GameControl.Instance holds at that time.
	/// </summary>
	internal static GameControl Gc { get { return GameControl.Instance; } }
	internal static GameData Gd { get { return GameControl.Instance.gameData; } }

	// title to the first tournament's round info
	internal static void ToRoundInfo(Player p)
	{
		// Each "wait 1" lets a screen transition finish before the next tap, which names the
		// screen object first and then its button.
		World.Run(p, "tap titleMenu buttonAct_Start", "wait 1", "tap selectTournament buttonAct_t1", "wait 1", "tap tournamentIntro buttonAct_next", "wait 1",
			"tap tournamentInfo buttonAct_next");
	}

	// what the sign-in stand-in prints for the title's leaderboard or achievements button
	internal static string Printed(Player p, string button)
	{
		// Console.Out is swapped only around the single tap, so the returned text holds just what
		// that button printed; the original writer is put back before returning.
		TextWriter was = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		World.Run(p, "tap titleMenu " + button);
		Console.SetOut(was);
		return w.ToString();
	}

	// a new player's first round, under way
	internal static Player Play(int seed)
	{
		// StartRound taps roundInfo's next, so ToRoundInfo must run first to bring that screen up.
		Player p = World.Start();
		ToRoundInfo(p);
		StartRound(p, seed);
		return p;
	}

	/// <summary>
	/// Each part only has to occur somewhere in shown, in any order; with no parts it asserts
	/// nothing.
	/// </summary>
	internal static void Has(string shown, params string[] parts)
	{
		foreach(string part in parts) Assert.Contains(part, shown);
	}

	// round info's next, the loading screen and the countdown, with the round's randomness fixed
	internal static void StartRound(Player p, int seed)
	{
		// The seed is set before the loading screen, so a given seed gives the same round each
		// time; "wait 3" covers loading and the countdown, and the assert fails if play has not
		// begun by then.
		Random.seed = seed;
		World.Run(p, "tap roundInfo buttonAct_next", "wait 3");
		Assert.Equal(DCGameStep.stagePlay, Gc.gameStep);
	}

	/// <summary>
	/// Groups 2 and 3 are the target's position and groups 4 and 5 its bull's-eye; for "bottle2
	/// (120,400) eye (130,380)" the eye is x 130, y 380.
	/// </summary>
	internal static readonly Regex bottle = new Regex(@"(bottle2?|window) \((\d+),(\d+)\) eye \((\d+),(\d+)\)");

	// fires at the bull's-eye of the first bottle in the front row (or 28 px beside it: a plain break) once the drum is loaded
	internal static void Shoot(Player p, bool eye = true)
	{
		while(Gc.gameStep == DCGameStep.stagePlay && (Gd.BulletNum == 0 || Gd.IsReloadTime > 0)) World.Run(p, "wait 0.1");
		// The match with the lowest eye y is taken, so between eyes at y 380 and y 520 the 380 one
		// is picked; ties keep the dump's order because OrderBy is stable.
		Match m = bottle.Matches(World.Run(p, "show")).Cast<Match>().OrderBy(x => int.Parse(x.Groups[5].Value)).FirstOrDefault();
		// With no target shown, game time still moves forward, so PlayOut's loop cannot spin
		// without the clock advancing.
		if(m == null)
		{
			World.Run(p, "wait 0.5");
			return;
		}
		// For eye (130,380) with eye false, the touch lands at 158 380; the 0.3 s wait lets the
		// shot resolve before the next look.
		World.Run(p, "touch " + (int.Parse(m.Groups[4].Value) + (eye ? 0 : 28)) + " " + m.Groups[5].Value, "wait 0.3");
	}

	// plays the round to its end (shooting bull's-eyes or not) and lets the instant result move on
	static string PlayOut(Player p, bool shoot)
	{
		// With shoot false the round just runs out its clock, one second per step.
		while(Gc.gameStep == DCGameStep.stagePlay)
		{
			if(shoot) Shoot(p);
			else World.Run(p, "wait 1");
		}
		// The 2.5 s wait lets the instant result hand over to the next screen before the dump is
		// taken.
		return World.Run(p, "wait 2.5", "show");
	}

	[Fact]
	public void SelectShowsLocksAndLeadsThroughIntroInfoAndRoundInfoToPlay()
	{
		Player p = World.Start();
		// a second tap on start before the loading screen's impact: the selection starts once
		TextWriter was = Console.Error;
		// Console.Error is captured so the step-change lines printed during both taps can be
		// counted.
		StringWriter printed = new StringWriter();
		Console.SetError(printed);
		string s = World.Run(p, "tap titleMenu buttonAct_Start", "tap titleMenu buttonAct_Start", "wait 1", "show");
		Console.SetError(was);
		// Exactly one selectTournament transition means the second start tap was ignored.
		Assert.Single(Regex.Matches(printed.ToString(), "nextStep <- selectTournament"));
		Has(s, "seasonNumLabel0: \"SEASON 1/100\"", "seasonNumLabel1: \"LOCKED\"");
		s = World.Run(p, "tap selectTournament buttonAct_t2", "show");
		Has(s, "messageLabel: \"Reach season 2 of Machine Factory to unlock.\"", "shown: okButton");
		s = World.Run(p, "tap switchDlg buttonAct_ok", "tap selectTournament buttonAct_t1", "wait 1", "show");
		Has(s, "tournamentNameLabel: \"Machine Factory\"", "seasonNumLabel: \"1\"");
		s = World.Run(p, "tap tournamentIntro buttonAct_next", "wait 1", "show");
		Assert.Equal(DCGameStep.tournamentInfo, Gc.gameStep);
		Has(s, "roundBonusLabel: \"(c)20\"", "tournamentWinLabel0: \"+(b)3 / (c)1000\"", "seasonScoreLabel: \"0\"");
		// A season with no rounds played shows no retry button on tournament info.
		Assert.DoesNotContain("retryButtonObj", s);
		World.Run(p, "tap tournamentInfo buttonAct_prev", "wait 1");
		Assert.Equal(DCGameStep.selectTournament, Gc.gameStep);
		World.Run(p, "tap selectTournament buttonAct_prev", "wait 1");
		Assert.Equal(DCGameStep.titleIntro, Gc.gameStep);
		ToRoundInfo(p);
		s = World.Run(p, "show");
		Has(s, "roundNumLabel: \"ROUND 1\"", "participantLabel: \"12\"", "clearLineLabel: \"TOP 8\"", "prizeLabel: \"+(c)100\"");
		Assert.Contains("countAnim", World.Run(p, "tap roundInfo buttonAct_next", "wait 1", "show"));
		// Only the prefix "4 is checked, so any time label starting with 4 passes.
		Assert.Contains("timeLabel: \"4", World.Run(p, "wait 2", "show"));
	}

	[Fact]
	public void PassedRoundPaysAndItsNextRoundHasTheRivalsWhoPassed()
	{
		Player p = Play(11);
		string s = PlayOut(p, true);
		int score = Gc.userData.LastScore;
		Assert.Equal(DCGameStep.stageResult, Gc.gameStep);
		Has(s, "rankLabel: \"1st\"", "prizeLabel: \"+(c)100\"", "bonusLabel: \"+(c)20\"");
		// 1120 is the new player's 1000 coins plus the 100 prize and the 20 round bonus.
		Assert.Equal(1120, Gc.userData.CoinNum);
		Assert.Equal(1, Gc.getCheckPointData().RoundsNum);
		Assert.Equal(score, Gc.getCheckPointData().RoundsScore);
		string ranking = Regex.Match(s, "rankingLabel: \"(.*)\"").Groups[1].Value;
		// The label's entries are split on " / "; Skip(1) drops the first entry, the player ranked
		// 1st, and the second word of each remaining entry is kept as a rival name.
		string[] passed = ranking.Split(" / ").Skip(1).Select(l => l.Split(' ')[1]).ToArray();

		s = World.Run(p, "key escape", "show");
		Assert.Contains("Leave the tournament", s);
		// Answering no keeps the player in the tournament, so the result screen's next still leads
		// to round 2.
		s = World.Run(p, "tap switchDlg buttonAct_no", "tap gameResult buttonAct_next", "wait 1", "show");
		Has(s, "roundNumLabel: \"ROUND 2\"", "participantLabel: \"8\"", "clearLineLabel: \"TOP 5\"");
		StartRound(p, 12);
		// Both name lists are sorted, so only membership is compared, not order.
		Assert.Equal(passed.OrderBy(n => n), Gd.oppScoreTable.Select(o => o.name).OrderBy(n => n));
		p = World.Restart();
		// The coins were saved in the data folder and survive a restart.
		Assert.Equal(1120, Gc.userData.CoinNum);
	}

	[Fact]
	public void FailedRoundIsEliminatedRetriedForTheRoundCostOrOffersTheShop()
	{
		// Seed 3, one off-eye shot and no further shooting leave the player with 5 points, last of
		// 12.
		Player p = Play(3);
		Shoot(p, false);
		string s = PlayOut(p, false);
		Assert.Equal(DCGameStep.eliminated, Gc.gameStep);
		Has(s, "roundsRankLabel: \"Sore : 5 / Rank : 12\"", "costLabel: \"(c)100\"");
		Assert.Contains("roundNumLabel: \"ROUND 1\"", World.Run(p, "tap eliminated buttonAct_retry", "wait 1", "show"));
		// The retry cost of 100 is taken from the starting 1000.
		Assert.Equal(900, Gc.userData.CoinNum);

		// the second time the player quits from the pause menu, short of coins, with a total over the leaderboard's cap
		StartRound(p, 4);
		Gc.userData.CoinNum = 50;
		// RoundsScore is pushed to 20000000 so the value later submitted to the leaderboard can be
		// checked.
		Gc.getCheckPointData().RoundsScore = 20000000;
		World.Run(p, "tap mainUI buttonAct_pauseMenu", "tap pauseMenu buttonAct_exitGame", "tap switchDlg buttonAct_yes", "wait 1");
		Assert.Equal(DCGameStep.eliminated, Gc.gameStep);
		s = World.Run(p, "tap eliminated buttonAct_retry", "show");
		Assert.Contains("Not enough coins", s);
		Assert.Contains("shopTitleLabel", World.Run(p, "tap switchDlg buttonAct_yes", "show"));
		World.Run(p, "tap shop buttonAct_close", "tap eliminated buttonAct_title", "wait 1");
		Assert.Equal(DCGameStep.titleIntro, Gc.gameStep);
		Assert.Equal(50, Gc.userData.CoinNum);
		// The printed submission is 5 even though RoundsScore was set to 20000000.
		Assert.Equal("[leaderboard] YOUR_LEADERBOARD_ID_TOURNAMENT_0: 5", Printed(p, "buttonAct_GlobalRank").Trim());
	}

	[Fact]
	public void LastRoundPassedEndsTheSeasonWithMedalPrizeAndTheNextTournament()
	{
		// a new player wins every round: each pays its prize and the round bonus, the last one besides the season's prize
		Player p = World.Start();
		ToRoundInfo(p);
		string s = null;
		int total = 0;
		for(int round = 1; round <= 4; round++)
		{
			// From round 2 on, the previous result screen must be left through its next button.
			if(round > 1) World.Run(p, "tap gameResult buttonAct_next", "wait 1");
			Assert.Contains("roundNumLabel: \"ROUND " + round + "\"", World.Run(p, "show"));
			StartRound(p, 20 + round);
			s = PlayOut(p, true);
			total += Gc.userData.LastScore;
		}
		CheckPointData cpd = Gc.getCheckPointData();
		Assert.Equal(DCGameStep.seasonResult, Gc.gameStep);
		Has(s, "seasonNumLabel: \"Season 1\"", "rankLabel: \"1st\"", "medalSprite: sprite img_trophy1", "prizeLabel: \"+(c)1000 +(b)3\"",
			"scoreLabel: \"" + total + "\"");
		// Coins are 1000 plus four rounds each paying their prize and the 20 bonus (120, 220, 320,
		// 520) plus the 1000 season prize; the season advances to 2 and the round count resets to
		// 0.
		Assert.Equal(new[] { 1000 + 120 + 220 + 320 + 520 + 1000, 8, 1, 2, 0 }, new[] { Gc.userData.CoinNum, Gc.userData.BucksNum, cpd.goldCount, cpd.SeasonNum, cpd.RoundsNum });
		// Winning the season unlocks the GunNDoll tournament.
		Assert.False(Gc.userData.getCheckpointData((int)CheckpointOffset.GunNDoll).isLocked);
		s = World.Run(p, "key escape", "wait 1", "tap titleMenu buttonAct_Start", "wait 1", "show");
		Has(s, "seasonNumLabel0: \"SEASON 2/100\"", "seasonNumLabel1: \"SEASON 1/100\"");
	}

	[Fact]
	public void BackKeyGoesBackAsEachStepRoutesIt()
	{
		Player p = World.Start();
		World.Run(p, "tap titleMenu buttonAct_Start", "wait 1", "key escape", "wait 1");
		Assert.Equal(DCGameStep.titleIntro, Gc.gameStep);
		World.Run(p, "tap titleMenu buttonAct_Start", "wait 1", "tap selectTournament buttonAct_t1", "wait 1", "key escape", "wait 1");
		Assert.Equal(DCGameStep.tournamentIntro, Gc.gameStep);
		World.Run(p, "tap tournamentIntro buttonAct_next", "wait 1", "key escape", "wait 1");
		Assert.Equal(DCGameStep.selectTournament, Gc.gameStep);
		World.Run(p, "tap selectTournament buttonAct_prev", "wait 1");
		ToRoundInfo(p);
		Assert.Contains("Leave the tournament", World.Run(p, "key escape", "show"));
		World.Run(p, "tap switchDlg buttonAct_no");
		StartRound(p, 1);
		Assert.Contains("pauseMenu", World.Run(p, "key escape", "show"));
		World.Run(p, "tap pauseMenu buttonAct_exitGame", "tap switchDlg buttonAct_yes", "wait 1");
		Assert.Equal(DCGameStep.eliminated, Gc.gameStep);
		// Quitting from the pause menu must leave timeScale at 1.
		Assert.Equal(1f, UnityEngine.Time.timeScale);
		World.Run(p, "key escape", "wait 1");
		Assert.Equal(DCGameStep.titleIntro, Gc.gameStep);
		ToRoundInfo(p);
		World.Run(p, "key escape", "tap switchDlg buttonAct_yes", "wait 1");
		// Answering yes from round info ends at the title, with its menu started again.
		Assert.NotNull(Player.Started(DCObjectType.titleMenu));
	}

	[Fact]
	public void OppDataOrderPutsThePlayerFirstOnTiesAndPassesThoseAboveTheClearLine()
	{
		Player p = World.Start();
		Gc.tournamentType = (int)CheckpointOffset.MachineFactory;
		CheckPointData cpd = Gc.getCheckPointData();
		// With RoundsNum 0 this fills the table with all 11 rivals.
		Gc.oppDataInit();
		List<OppData> rivals = Gd.oppScoreTable.ToList();
		Assert.Equal(11, rivals.Count);
		// Rivals get 100, 90, down to 0.
		for(int i = 0; i < 11; i++) rivals[i].score = 100 - i * 10;
		OppData me = new OppData { name = "me", score = 70 };
		List<OppData> order = Gc.oppDataOrder(me);
		Assert.Equal(new[] { 100, 90, 80, 70, 70, 60, 50, 40, 30, 20, 10, 0 }, order.Select(o => o.score));
		// The player's 70 ties a rival's 70 and is placed first of the tie, at index 3, so getRank
		// gives 4.
		Assert.Same(me, order[3]);
		Assert.Equal(4, Gd.getRank(me.score));
		// a table read without splitting keeps the pass list
		Gc.oppDataOrder(new OppData { score = 1000 }, false);
		cpd.RoundsNum = 1;
		Gc.oppDataInit();
		// Round 2's table is the top eight of the earlier order without the player: seven rivals,
		// each with score reset to 0.
		Assert.Equal(order.Take(8).Where(o => o != me), Gd.oppScoreTable);
		Assert.All(Gd.oppScoreTable, o => Assert.Equal(0, o.score));

		// eliminated: the eight above the line pass, which is not the next round's seven, so the first seven rivals come
		cpd.RoundsNum = 0;
		Gc.oppDataInit();
		// Rivals get 10 to 20, all above the player's 5, so the player is last and all 12 entries
		// come back.
		for(int i = 0; i < 11; i++) rivals[i].score = 10 + i;
		Assert.Equal(12, Gc.oppDataOrder(new OppData { score = 5 }).Count);
		cpd.RoundsNum = 1;
		Gc.oppDataInit();
		Assert.Equal(Gc.oppList.Take(7), Gd.oppScoreTable);
	}

	[Fact]
	public void SeasonRetryAndRestartPayWhenThereIsCreditAndOtherwiseOfferTheShop()
	{
		Player p = World.Start();
		World.Run(p, "tap titleMenu buttonAct_Start", "wait 1");
		CheckPointData cpd = Gc.userData.getCheckpointData((int)CheckpointOffset.MachineFactory);
		// At season 3 the retry offers season 2, shown as "2/Pass", for 1000 coins.
		cpd.SeasonNum = 3;
		string s = World.Run(p, "tap selectTournament buttonAct_t1", "wait 1", "tap tournamentIntro buttonAct_next", "wait 1", "show");
		Has(s, "retrySeasonLabel: \"2/Pass\"", "retrySeasonCostLabel: \"(c)1000\"", "coinLabel: \"1000\"");
		s = World.Run(p, "tap tournamentInfo buttonAct_retrySeason", "show");
		Assert.Contains("prevSeasonLabel: \"2\"", s);
		s = World.Run(p, "tap seasonRetryDlg buttonAct_retry", "show");
		// The retry lowers the season to 2, counts one retry and takes all 1000 coins.
		Assert.Equal(new[] { 2, 1, 0 }, new[] { cpd.SeasonNum, cpd.RetrySeasonCount, Gc.userData.CoinNum });
		// The next retry costs 2500, more than the 0 coins left, which leads to the shop offer.
		Has(s, "seasonNumLabel: \"2\"", "retrySeasonCostLabel: \"(c)2500\"");
		s = World.Run(p, "tap tournamentInfo buttonAct_retrySeason", "show");
		Assert.Contains("Not enough coins", s);
		Assert.Contains("shopTitleLabel", World.Run(p, "tap switchDlg buttonAct_yes", "show"));

		World.Run(p, "tap shop buttonAct_close", "tap tournamentInfo buttonAct_prev", "wait 1");
		s = World.Run(p, "tap selectTournament button_restart0", "show");
		Assert.Contains("costLabel: \"(b)10\"", s);
		Assert.Contains("Not enough bucks", World.Run(p, "tap reviveMenu buttonAct_restart", "show"));
		World.Run(p, "tap switchDlg buttonAct_no");
		Gc.userData.BucksNum = 12;
		s = World.Run(p, "tap reviveMenu buttonAct_restart", "show");
		// With 12 bucks the 10-buck restart leaves 2, resets the season to 1 and closes the revive
		// menu.
		Assert.Equal(new[] { 1, 2 }, new[] { cpd.SeasonNum, Gc.userData.BucksNum });
		Assert.Null(Player.Started(DCObjectType.reviveMenu));
		Assert.Contains("seasonNumLabel0: \"SEASON 1/100\"", s);
	}
}
