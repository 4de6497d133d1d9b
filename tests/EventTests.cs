// The daily event game: its pop-up, the mission's success and failure, the practice result, the day rule, pumpkin bucks.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EventTests
{
	const string Day = "10/20/2014 12:00:00";

	// from the intro of the event game through practice info and the countdown into the mission
	static void Enter(Player p)
	{
		World.Run(p, "wait 0.2", "tap tournamentIntro buttonAct_next", "wait 1", "tap practiceInfo buttonAct_next", "wait 3");
	}

	static MatchCollection Eyes(Player p)
	{
		return Regex.Matches(World.Run(p, "show"), @"(\w+) \((\d+),(\d+)\) eye \((\d+),(\d+)\)");
	}

	// fires at the bull's-eye (or, eye false, the body above it) of the first pumpkin, the first other target or
	// (null) the first of any kind, and lets the shot land (or waits where none stands)
	static void Shoot(Player p, bool? pumpkin, bool eye = true)
	{
		Match m = Eyes(p).Cast<Match>().FirstOrDefault(x => pumpkin == null || (x.Groups[1].Value == "pumpkin") == pumpkin);
		if(m == null)
		{
			World.Run(p, "wait 0.5");
			return;
		}
		int xGroup = eye ? 4 : 2;
		GameData gd = GameControl.Instance.gameData;
		// a touch while the drum reloads fires nothing: touch again
		for(int i = 0, bulletsBefore = -1; i < 8 && gd.BulletNum != bulletsBefore - 1; i++)
		{
			bulletsBefore = gd.BulletNum;
			World.Run(p, "touch " + m.Groups[xGroup].Value + " " + (int.Parse(m.Groups[xGroup + 1].Value) + (eye ? 0 : 50)));
		}
		World.Run(p, "wait 0.5");
	}

	static int Pumpkins(Player p)
	{
		return Eyes(p).Cast<Match>().Count(x => x.Groups[1].Value == "pumpkin");
	}

	[Fact]
	public void TenBullsEyesWinFiveBucksAndCloseTheEventForTheDay()
	{
		using(GameServer server = new GameServer(date: Day))
		{
			Player p = World.Start(server.Address);
			UnityEngine.Random.seed = 1;
			World.Run(p, "tap eventGamePop buttonAct_playnow");
			Enter(p);
			Assert.Equal(10, GameControl.Instance.gameData.PracticeSPLoaderNum);
			for(int i = 0; i < 25 && Player.Started(DCObjectType.eventGameSuccess) == null; i++)
			{
				Shoot(p, null);
			}
			Assert.NotNull(Player.Started(DCObjectType.eventGameSuccess));
			Assert.Equal(10, GameControl.Instance.gameData.CurrentMissionNum);
			Assert.Contains("ptcFireWork", World.Run(p, "wait 2", "show"));
			string title = World.Run(p, "tap eventGameSuccess buttonAct_close", "show");
			Assert.Equal(DCGameStep.titleIntro, GameControl.Instance.gameStep);
			// 5 for the mission on top of the new player's 5 and a buck for each pumpkin bull's-eye (3 daily)
			int bucks = 10 + 3 - GameControl.Instance.userData.DailyBuckRemain;
			Assert.Contains("bucksLabel: \"" + bucks + "\"", title);
			Assert.Equal("10/20/2014", GameControl.Instance.userData.StringDailyReward);
			Assert.Contains("eventGameLock", World.Run(p, "tap titleMenu buttonAct_Start", "wait 1", "show"));
		}
	}

	[Fact]
	public void MissionFailsWhenTheThirtySecondsRunOutAndTheEventStaysOpen()
	{
		using(GameServer server = new GameServer(date: Day))
		{
			Player p = World.Start(server.Address);
			UnityEngine.Random.seed = 1;
			World.Run(p, "tap eventGamePop buttonAct_playnow");
			Enter(p);
			Shoot(p, false);
			Assert.Contains("missionLable: \"1/10\"", World.Run(p, "show"));
			World.Run(p, "wait 27");
			Assert.Null(Player.Started(DCObjectType.eventGameFailed));
			World.Run(p, "wait 4");
			Assert.NotNull(Player.Started(DCObjectType.eventGameFailed));
			World.Run(p, "tap eventGameFailed buttonAct_close");
			Assert.Equal(DCGameStep.titleIntro, GameControl.Instance.gameStep);
			Assert.Null(Player.Started(DCObjectType.eventGamePop));
			Assert.Equal(5, GameControl.Instance.userData.BucksNum);
			Assert.True(string.IsNullOrEmpty(GameControl.Instance.userData.StringDailyReward));
			World.Run(p, "tap titleMenu buttonAct_Start", "wait 1", "tap selectTournament buttonAct_t0", "wait 1");
			Assert.NotNull(Player.Started(DCObjectType.tournamentIntro));
		}
	}

	[Fact]
	public void PauseExitLeadsToThePracticeResultWhichClosesToTheTitle()
	{
		using(GameServer server = new GameServer(date: Day))
		{
			Player p = World.Start(server.Address);
			UnityEngine.Random.seed = 1;
			World.Run(p, "tap eventGamePop buttonAct_close", "tap titleMenu buttonAct_Start", "wait 1", "tap selectTournament buttonAct_t0", "wait 1");
			Enter(p);
			Shoot(p, false);
			string shown = World.Run(p, "tap missionWindow buttonAct_pauseMenu", "tap pauseMenu buttonAct_exitGame", "tap switchDlg buttonAct_yes", "wait 1", "show");
			Assert.Equal(DCGameStep.practiceResult, GameControl.Instance.gameStep);
			Assert.Contains("missionLabel: \"1/10\"", shown);
			Assert.Contains("scoreLabel: \"" + GameControl.Instance.userData.LastScore + "\"", shown);
			Assert.True(GameControl.Instance.userData.LastScore > 0);
			World.Run(p, "tap practiceResult buttonAct_close");
			Assert.NotNull(Player.Started(DCObjectType.titleMenu));
			Assert.Null(Player.Started(DCObjectType.practiceResult));
		}
	}

	// offline: no event; a new player online: offered; after the day's reward: not again that day, again from the next day's start
	[Fact]
	public void EventIsOfferedOnlyOnlineAndOncePerCalendarDay()
	{
		Player p = World.Start();
		Assert.Null(Player.Started(DCObjectType.eventGamePop));
		World.Run(p, "tap titleMenu buttonAct_Start", "wait 1", "tap selectTournament buttonAct_t0", "wait 1");
		Assert.Null(Player.Started(DCObjectType.tournamentIntro));
		using(GameServer server = new GameServer(date: Day))
		{
			p = World.Restart(server.Address);
			Assert.NotNull(Player.Started(DCObjectType.eventGamePop));
			World.Run(p, "tap eventGamePop buttonAct_close", "tap GameControl ClearDailyReward");
			Assert.Equal(10, GameControl.Instance.userData.BucksNum);
		}
		using(GameServer server = new GameServer(date: "10/20/2014 23:59:59"))
		{
			p = World.Restart(server.Address);
			Assert.Null(Player.Started(DCObjectType.eventGamePop));
			World.Run(p, "tap titleMenu buttonAct_Start", "wait 1", "tap selectTournament buttonAct_t0", "wait 1");
			Assert.Null(Player.Started(DCObjectType.tournamentIntro));
			Assert.Equal(10, GameControl.Instance.userData.BucksNum);
		}
		using(GameServer server = new GameServer(date: "10/21/2014 00:00:01"))
		{
			p = World.Restart(server.Address);
			Assert.NotNull(Player.Started(DCObjectType.eventGamePop));
			World.Run(p, "tap eventGamePop buttonAct_playnow");
			Assert.NotNull(Player.Started(DCObjectType.tournamentIntro));
		}
	}

	// with one daily buck left: the first pumpkin bull's-eye grants it, the next ones pop with none, and no pumpkin stands again
	[Fact]
	public void PumpkinBucksStopAtZero()
	{
		using(GameServer server = new GameServer(date: Day))
		{
			Player p = World.Start(server.Address);
			UnityEngine.Random.seed = 7;
			UserData ud = GameControl.Instance.userData;
			ud.DailyBuckRemain = 1;
			World.Run(p, "tap eventGamePop buttonAct_playnow");
			Enter(p);
			// bottles broken off their bull's-eye refill the stands until two pumpkins stand
			for(int i = 0; i < 12 && Pumpkins(p) < 2; i++)
			{
				Shoot(p, false, false);
			}
			Assert.True(Pumpkins(p) >= 2);
			Assert.Equal(0, GameControl.Instance.gameData.CurrentMissionNum);
			// a pumpkin broken off its bull's-eye scores one plain break, once
			GameControl.Instance.currentArrow = DCUtility.effectPop(DCObjectType.arrow, new Vector3(0, 100, 0)).GetComponent<ArrowControl>();
			int score = ud.LastScore, combo = GameControl.Instance.gameData.ComboCounter;
			TargetProvider.Instance.activeTargets().OfType<pumpkinControl>().First().breakDown();
			Assert.Equal(new[] { score + 5, combo + 1 }, new[] { ud.LastScore, GameControl.Instance.gameData.ComboCounter });
			Shoot(p, true);
			Assert.Equal(6, ud.BucksNum);
			Assert.Equal(0, ud.DailyBuckRemain);
			while(Pumpkins(p) > 0)
			{
				World.Run(p, "wait 1.5");
				Assert.Null(Player.Started(DCObjectType.pumpkinEventPop));
				Shoot(p, true);
				string shown = World.Run(p, "show");
				Assert.Contains("pumpkinEventPop", shown);
				Assert.DoesNotContain("remainBucksIcon", shown);
				Assert.Equal(6, ud.BucksNum);
				Assert.Equal(0, ud.DailyBuckRemain);
			}
			for(int i = 0; i < 6; i++)
			{
				Shoot(p, false, false);
				Assert.Equal(0, Pumpkins(p));
			}
		}
	}
}
