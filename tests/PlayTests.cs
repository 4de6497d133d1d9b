// Play aimed and fired through the player, then the rules: a bottle's score, reloads, the rank HUD, the timer.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static TournamentTests;

public class PlayTests
{
	// an item put up above the targets, then shot through the screen position that show lists
	static string ShootItem(Player p, DCObjectType kind)
	{
		DCUtility.effectPop(kind, Gc.gamePlayPoint.position + new UnityEngine.Vector3(0, 4, 20));
		Match m = new Regex(kind + @" \((\d+),(\d+)\)").Match(World.Run(p, "show"));
		return World.Run(p, "touch " + m.Groups[1].Value + " " + m.Groups[2].Value, "wait 0.3", "show");
	}

	// once the last messages are gone, a real shot where a back bottle covers the top of a front one, through both bodies or
	// through the back one's bull's-eye: the points and the labels it gains
	static string ShootOverlap(Player p, bool backEye)
	{
		List<Match> m = bottle.Matches(World.Run(p, "wait 1.5", "show")).Cast<Match>().ToList();
		Match front = m.First(f => m.Any(b => b.Groups[2].Value == f.Groups[2].Value && int.Parse(b.Groups[3].Value) > int.Parse(f.Groups[3].Value)));
		Match back = m.First(b => b.Groups[2].Value == front.Groups[2].Value && b != front);
		int y = int.Parse(front.Groups[3].Value), by = int.Parse(back.Groups[3].Value);
		int before = Gc.userData.LastScore;
		string s = World.Run(p, "touch " + front.Groups[2].Value + " " + (backEye ? by - 10 : (y + by) / 2), "wait 0.3", "show");
		return (Gc.userData.LastScore - before) + string.Concat(new Regex("msgLabel: \"([^\"]*)\"").Matches(s).Cast<Match>().Select(l => " " + l.Groups[1].Value));
	}

	[Fact]
	public void AimedShotsBreakAndScoreTheDrumEmptiesAndItemsWork()
	{
		Player p = Play(5);
		Assert.Contains("bullets[0].bullets[0,1,2,3,4,5]", World.Run(p, "show"));
		Shoot(p);
		string s = World.Run(p, "show");
		Has(s, "myScoreLabel2: \"15\"", "bullsEyeComboLabel: \"1 combo\"", "bullets[0].bullets[0,1,2,3,4]", "_frag");
		Shoot(p, false);
		s = World.Run(p, "show");
		Has(s, "myScoreLabel2: \"20\"", "1 combo");
		s = World.Run(p, "touch 400 1250", "wait 1.2", "show");
		Assert.DoesNotContain("combo\"", s);
		Assert.Equal(0, Gd.BullsEyeComobo);

		s = ShootItem(p, DCObjectType.item_speedLoader);
		Has(s, "messageSpeedloader", "speedLoaderNumLabel: \"4\"");
		s = ShootItem(p, DCObjectType.item_x2);
		Has(s, "boost2x", "messageBoost2x");
		Assert.Equal(2, Gd.ScoreMultiply);
		Shoot(p);
		Assert.Equal(20 + 30, Gc.userData.LastScore);
		// that was the last bullet: the reload spends the bonus speed loader, not an owned one
		Assert.Contains("speedLoaderNumLabel: \"3\"", World.Run(p, "show"));
		Assert.Equal(3, Gc.userData.SpeedLoaderNum);
		Assert.Contains(" fill 0.4", World.Run(p, "wait 5", "show"));
		World.Run(p, "wait 5");
		Assert.Equal(1, Gd.ScoreMultiply);

		int before = Gc.userData.LastScore;
		s = ShootItem(p, DCObjectType.item_genarade);
		Assert.Contains("ptc_explosion", s);
		Assert.DoesNotMatch(bottle, s);
		Assert.True(Gc.userData.LastScore >= before + 8 * 5);

		// drag control moves the aim by the finger's way times the sensitivity; tilt control aims by the tilt
		Gc.userData.controlSensitive = 1;
		AimSystem aim = (AimSystem)DCObjectProvider.Instance.getObject(DCObjectType.aimSystem);
		float x = aim.aimPoint.x;
		World.Run(p, "drag 100 1200 200 1200");
		Assert.Equal(x + 150, aim.aimPoint.x, 1);
		Gc.userData.controlType = DCControlType.accelControl;
		Assert.Contains("aimLabel: \"aim (520,640)\"", World.Run(p, "tilt 0.2 0", "wait 0.1", "show"));
	}

	[Fact]
	public void BullsEyeCombosOfTenTwentyAndThirtyUnlockTheirAchievements()
	{
		Player p = Play(7);
		for(int i = 0; i < 9; i++) Shoot(p);
		Assert.Contains("bullsEyeComboLabel: \"9 combo\"", World.Run(p, "show"));
		Assert.Equal("", Printed(p, "buttonAct_achievement"));
		while(Gd.BullsEyeComobo < 30) Shoot(p);
		World.Run(p, "tap mainUI buttonAct_pauseMenu", "tap pauseMenu buttonAct_exitGame", "tap switchDlg buttonAct_yes", "wait 1", "tap eliminated buttonAct_title", "wait 1");
		string[] shown = Printed(p, "buttonAct_achievement").Trim().Split('\n').Select(l => l.Trim()).ToArray();
		Assert.Equal(new[] { "[achievement] YOUR_ACHIEVEMENT_ID_BULLSEYE_10 unlocked", "[achievement] YOUR_ACHIEVEMENT_ID_BULLSEYE_20 unlocked",
			"[achievement] YOUR_ACHIEVEMENT_ID_BULLSEYE_30 unlocked" }, shown);
	}

	[Fact]
	public void BottleScoresFiveABreakMoreForMultiBreaksAndACappedBullsEyeBonus()
	{
		Player p = Play(2);
		List<bottleControl> b = TargetProvider.Instance.activeTargets().OfType<bottleControl>().Where(x => !(x is pumpkinControl)).ToList();
		Assert.True(b.Count >= 6);
		ArrowControl shot = DCUtility.effectPop(DCObjectType.arrow, new UnityEngine.Vector3(0, 100, 0)).GetComponent<ArrowControl>();
		Gc.currentArrow = shot;
		int[] gain = new int[6];
		string[] label = new string[6];
		for(int i = 0; i < 6; i++)
		{
			// then new shots: at a combo past the cap, then with the x2 multiplier
			if(i == 4) Gd.BullsEyeComobo = 6;
			if(i == 5) Gd.ScoreMultiply = 2;
			if(i >= 4) Gc.currentArrow = shot = DCUtility.effectPop(DCObjectType.arrow, new UnityEngine.Vector3(0, 100, 0)).GetComponent<ArrowControl>();
			int before = Gc.userData.LastScore;
			if(i != 2) b[i].bullsEyeControl.externArrowHit(shot);
			b[i].breakDown();
			gain[i] = Gc.userData.LastScore - before;
			label[i] = b[i].mc.msgLabel.text;
		}
		// eye+break; 2nd break with eye (combo 2); 3rd plain; 4th with eye (combo 3, break count capped at 3); combo 7 (capped at 6); x2
		Assert.Equal(new[] { 10 + 5, 20 + 10 + 25, 15, 30 + 15 + 35 * 3, 60 + 5, (60 + 5) * 2 }, gain);
		Assert.Equal(new[] { "+15", "+25x2", "+5x3", "+35x3", "+65", "+130" }, label);
		Assert.Equal(8, Gd.BullsEyeComobo);

		// real shots through two targets: both bodies, then the front body and the back one's bull's-eye
		Gd.BullsEyeComobo = 0;
		Gd.ScoreMultiply = 1;
		Assert.Equal("15 +5 +5x2", ShootOverlap(p, false));
		Assert.Equal("40 +5 +15x2", ShootOverlap(p, true));
	}

	[Fact]
	public void EmptyDrumReloadsWithBonusSpeedLoadersFirstThenOwnedOnesThenSlowly()
	{
		Player p = Play(2);
		Gd.AdditionalSpeedloadNum = 1;
		Gc.userData.SpeedLoaderNum = 1;
		Assert.Contains("speedLoaderNumLabel: \"2\"", World.Run(p, "show"));
		int[][] left = { new[] { 0, 1 }, new[] { 0, 0 }, new[] { 0, 0 } };
		for(int i = 0; i < 3; i++)
		{
			Gd.BulletNum = 0;
			string s = World.Run(p, "wait 0.2", "show");
			Assert.Equal(left[i], new[] { Gd.AdditionalSpeedloadNum, Gc.userData.SpeedLoaderNum });
			Assert.Contains("speedLoaderNumLabel: \"" + (left[i][0] + left[i][1]) + "\"", s);
			Assert.Equal(1, Gd.IsReloadTime);
			Assert.DoesNotContain("aimLabel", s);
			// a speed loader reloads in half a second, the gun itself in 2.4 seconds
			World.Run(p, "wait 0.5");
			Assert.Equal(i < 2 ? 0 : 1, Gd.IsReloadTime);
			s = World.Run(p, "wait 2", "show");
			Assert.Equal(6, Gd.BulletNum);
			Has(s, "bullets[0].bullets[0,1,2,3,4,5]", "aimLabel");
		}
	}

	[Fact]
	public void RankHudShowsTheRivalsJustAboveAndBelowTheStripAndTheTrophy()
	{
		Player p = Play(2);
		List<OppData> rivals = Gd.oppScoreTable;
		// a rival's first shot of the round comes from a full drum: no reload mark after it
		foreach(OppData r in rivals)
		{
			r.fireInetval = 1.5f;
			r.fireInvervalVariant = 0;
		}
		World.Run(p, "wait 2.1");
		Assert.All(rivals, r => Assert.False(r.reloadState));
		for(int i = 0; i < rivals.Count; i++)
		{
			rivals[i].fireInetval = 1e6f;
			rivals[i].score = 100 - i * 10;
		}
		Gc.userData.LastScore = 85;
		string s = World.Run(p, "wait 0.5", "show");
		Has(s, "prevScoreLabel0: \"2nd\"", "prevScoreLabel1: \"" + rivals[1].name + "\"", "distToPrevLabel: \"+5\"", "myScoreLabel0: \"3rd\"",
			"nextScoreLabel0: \"4th\"", "nextScoreLabel1: \"" + rivals[2].name + "\"", "distToNextLabel: \"-5\"",
			"trophySprite: sprite img_trophy3", "roundPassLabel: \"Pass\"");

		Gc.userData.LastScore = 0;
		s = World.Run(p, "wait 0.5", "show");
		Has(s, "prevScoreLabel0: \"10th\"", "myScoreLabel0: \"11th\"");
		Assert.DoesNotContain("nextScoreLabel", s);
		Assert.DoesNotContain("trophySprite", s);
		Assert.Contains("roundPassLabel: \"Failure\"", s);

		Gc.userData.LastScore = 200;
		s = World.Run(p, "wait 0.5", "show");
		Assert.DoesNotContain("prevScoreLabel", s);
		Has(s, "nextScoreLabel0: \"2nd\"", "distToNextLabel: \"-100\"", "trophySprite: sprite img_trophy1");
	}

	[Fact]
	public void TimerEndsAfterFortyFiveSecondsOfPlayNotCountingThePause()
	{
		Player p = Play(2);
		float start = Gd.Timer;
		World.Run(p, "wait 40", "key escape", "wait 5", "tap pauseMenu buttonAct_resume");
		Assert.InRange(start - Gd.Timer, 40f, 40.2f);
		string s = World.Run(p, "wait " + (Gd.Timer + 0.1f).ToString(System.Globalization.CultureInfo.InvariantCulture), "show");
		Assert.Contains("timeLabel: \"0.0\"", s);
		Assert.Equal(DCGameStep.stagePlay, Gc.gameStep);
		int score = Gc.userData.LastScore;
		Shoot(p);
		Assert.Equal(score, Gc.userData.LastScore);
		World.Run(p, "wait 1", "key escape");
		Assert.Equal(DCGameStep.instantResult, Gc.gameStep);
		Assert.Contains("resultLabel: \"Failure\"", World.Run(p, "show"));
	}
}
