/*
 * Drives game components one small scene at a time through World and Player, then checks
 * GameControl state, UI labels, baked meshes and effects after scripted taps, waits and single
 * frames. Each test first calls World.Start, World.Restart or Engine.Reset, so Scene, Comp and Gc
 * always act on the world that test just built. Logged collects everything written to stderr and
 * stdout during an action into one string, in the order it was written. Scenes load under a fixed
 * random seed, so spawned targets and rival tables repeat from run to run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The components no game scene starts (the player's small scenes), GameControl's other calls, the effects
public class ComponentTests
{
	/// <summary>
	/// GameControl.Instance is read on every access instead of being kept, so after World.Start or
	/// World.Restart it returns the new instance.
	/// </summary>
	static GameControl Gc { get { return GameControl.Instance; } }

	// what the game logs (stderr) and the stand-ins print (stdout) while the action runs
	static string Logged(Action action)
	{
		// Both writers are saved so the finally block can put them back even when the action
		// throws; otherwise later tests would write into this discarded StringWriter.
		TextWriter err = Console.Error, outp = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetError(sw);
		// Error and Out share one writer, so lines from both streams keep their relative order.
		Console.SetOut(sw);
		try
		{
			action();
		}
		finally
		{
			Console.SetError(err);
			Console.SetOut(outp);
		}
		return sw.ToString();
	}

	static Player Scene(string name, float wait = 1f)
	{
		Player player = World.Start();
		// The seed is set after the world starts and before the scene loads, so the scene's random
		// draws are the same on every run.
		UnityEngine.Random.seed = 7;
		// The default one-second wait lets the scene's start-up and first frames run; tests that
		// inspect the very first frames pass 0.
		World.Run(player, "scene " + name, "wait " + wait);
		return player;
	}

	static T Comp<T>(string obj) where T : Component
	{
		return Player.Find(obj).GetComponent<T>();
	}

	[Fact]
	public void DummyPlayButtonsChangeScoreLifeCoinsAndLifeAtZeroLoses()
	{
		Player player = Scene("dummyPlay");
		Assert.Equal(DCGameStep.stagePlay, Gc.gameStep);
		// The test checks only the combined effect of the three buttons on score, life and coins,
		// not each button alone.
		World.Run(player, "tap playModel buttonAct_target", "tap playModel buttonAct_coinTarget", "tap playModel buttonAct_targetAttack");
		Assert.Contains("status: \"score 20  life 0.8  coins 1010\"", World.Run(player, "show"));
		// Three bombs leave the round in stagePlay; the next two bring Life to exactly 0 and
		// switch to instantResult.
		World.Run(player, "tap playModel buttonAct_bomb", "tap playModel buttonAct_bomb", "tap playModel buttonAct_bomb");
		Assert.Equal(DCGameStep.stagePlay, Gc.gameStep);
		World.Run(player, "tap playModel buttonAct_bomb", "tap playModel buttonAct_bomb");
		Assert.Equal(0f, Gc.gameData.Life);
		Assert.Equal(DCGameStep.instantResult, Gc.gameStep);
		// A loss skips the time-scale animator that a win starts.
		Assert.Null(Player.Started(DCObjectType.timeScaleAnimator));
		Assert.NotNull(Player.Started(DCObjectType.instantRoundResult));
	}

	[Fact]
	public void DummyPlayWinStartsTheTimeScaleAnimatorThenTheInstantResult()
	{
		Player player = Scene("dummyPlay");
		World.Run(player, "tap playModel OnGameWin");
		Assert.Equal(DCGameStep.instantResult, Gc.gameStep);
		Assert.NotNull(Player.Started(DCObjectType.timeScaleAnimator));
		Assert.NotNull(Player.Started(DCObjectType.instantRoundResult));
		// After 1.2 seconds the time-scale animator has ended.
		World.Run(player, "wait 1.2");
		Assert.Null(Player.Started(DCObjectType.timeScaleAnimator));
	}

	[Fact]
	public void TopUICountsDownShowsScoreAndComboThenGoesToTheStageResultOnce()
	{
		Player player = Scene("topUI");
		TopUIControl top = Comp<TopUIControl>("topUI");
		// The scene's timer starts at 44 seconds. No frame runs between setting the data and
		// reading the labels, so the labels follow the data at once.
		Assert.Equal("44sec", top.timeLabel.text);
		Assert.False(top.bullsEyeComboLabel.gameObject.activeSelf);
		Gc.userData.LastScore = 35;
		Gc.gameData.BullsEyeComobo = 3;
		Assert.Equal("35", top.scoreLabel.text);
		Assert.Equal("3 combo", top.bullsEyeComboLabel.text);
		// At 44.5 seconds the time reads 0sec and the gauge's x scale is 0, yet the step is still
		// stagePlay; it moves to stageResult only after the further 1.1 seconds.
		World.Run(player, "wait 44.5");
		Assert.Equal(DCGameStep.stagePlay, Gc.gameStep);
		Assert.Equal("0sec", top.timeLabel.text);
		Assert.Equal(0f, top.timeGaugeObject.localScale.x);
		World.Run(player, "wait 1.1");
		Assert.Equal(DCGameStep.stageResult, Gc.gameStep);
		Assert.NotNull(Player.Started(DCObjectType.gameResult));
		World.Run(player, "tap gameResult buttonAct_next", "wait 1");
		Assert.Equal(DCGameStep.roundInfo, Gc.gameStep);
	}

	[Fact]
	public void OppUIShowsTheRivalsAboveAndBelowEveryCheckInterval()
	{
		Player player = Scene("oppUI");
		xcOppUIControl opp = Comp<xcOppUIControl>("oppUI");
		// Before the first rank check, the label for the rival ahead shows "---".
		Assert.Equal("---", opp.nextLebal.text);
		int rank = Gc.gameData.getRank(0);
		Assert.Equal(rank + ". You\n0", opp.youLabel.text);
		OppData top = Gc.gameData.oppScoreTable.OrderByDescending(o => o.score).First();
		// A score 1000 above the best rival forces first place.
		Gc.userData.LastScore = top.score + 1000;
		World.Run(player, "wait 1");
		// After one second the label is still unchanged, so the check interval is longer than one
		// second but no more than 2.1.
		Assert.Equal(rank + ". You\n0", opp.youLabel.text);
		World.Run(player, "wait 1.1");
		int score = Gc.userData.LastScore;
		Assert.Equal("1. You\n" + score, opp.youLabel.text);
		// In first place nobody is above the player, so prevLable shows "---" and the next rival
		// is ranked 2.
		Assert.Equal("---", opp.prevLable.text);
		Assert.StartsWith("2. ", opp.nextLebal.text);
		Assert.Equal(1, Gc.gameData.lastRank);
	}

	[Fact]
	public void GameCenterSignsInAtStartAndReportsThroughSocial()
	{
		// With a wait of 0, sign-in must already have happened during the scene's start.
		Player player = Scene("gameCenter", 0);
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(Social.localUser.userName, gameCenterConroller.userName);
		string printed = Logged(() => World.Run(player, "tap gameCenter AchievementsInterval ach1", "tap gameCenter ReportScore board1 120",
			"tap gameCenter ShowAchievements", "tap gameCenter ShowLeaderboard"));
		Assert.Equal(100.0, Social.Achievements["ach1"]);
		Assert.Equal(120L, Social.Scores["board1"]);
		Assert.Contains("[achievement] ach1: 100%", printed);
		Assert.Contains("[leaderboard] board1: 120", printed);
	}

	[Fact]
	public void GameCenterDropsReportsBeforeSignIn()
	{
		// Only Engine.Reset runs and nothing signs in, so both reports must be dropped and
		// Social's tables stay empty.
		Engine.Reset();
		gameCenterConroller gcc = new GameObject("gc").AddComponent<gameCenterConroller>();
		gcc.AchievementsInterval("ach1");
		gcc.ReportScore("board1", 5);
		Assert.Empty(Social.Achievements);
		Assert.Empty(Social.Scores);
	}

	[Fact]
	public void MeshBakerExampleCombinedMeshFollowsTheMovers()
	{
		Player player = Scene("meshBakerExample");
		Mesh mesh = Comp<MeshFilter>("MeshBaker").sharedMesh;
		// Three movers of 8 vertices each give 24 vertices.
		Assert.Equal(24, mesh.vertices.Length);
		foreach(float wait in new[] { 0f, 0.5f })
		{
			World.Run(player, "wait " + wait);
			for(int i = 0; i < 3; i++)
			{
				Vector3 center = Vector3.zero;
				// Mover i owns vertices i*8 through i*8+7, for example 8 to 15 for mover1; their
				// mean must sit on the mover, so the combined mesh follows each mover in index
				// order.
				for(int v = 0; v < 8; v++) center += mesh.vertices[i * 8 + v] / 8f;
				Assert.True(Vector3.Distance(Player.Find("mover" + i).transform.position, center) < 0.001f);
				Assert.False(Comp<MeshRenderer>("mover" + i).enabled);
			}
		}
	}

	[Fact]
	public void MeshBakerDynamicTakesOutAndPutsBackAThirdEveryOneAndAHalfSeconds()
	{
		Player player = Scene("meshBakerDynamic", 0);
		MeshFilter mf = Comp<MeshFilter>("MeshBaker");
		// Counts the root clones whose renderer is enabled, that is, objects currently outside the
		// combined mesh.
		Func<int> shown = () => Engine.Roots().Count(r => r.name == "prefab(Clone)" && r.GetComponentInChildren<MeshRenderer>().enabled);
		// 625 objects times 8 vertices gives 5000 vertices.
		Assert.Equal(625 * 8, mf.sharedMesh.vertices.Length);
		Assert.Equal(0, shown());
		World.Run(player, "wait 1.6");
		// After 1.6 seconds, 209 objects (about a third of 625) are taken out: (625 - 209) * 8 =
		// 3328 vertices.
		Assert.Equal((625 - 209) * 8, mf.sharedMesh.vertices.Length);
		Assert.Equal(209, shown());
		World.Run(player, "wait 1.5");
		// At 3.1 seconds they are all back in the mesh.
		Assert.Equal(625 * 8, mf.sharedMesh.vertices.Length);
		Assert.Equal(0, shown());
	}

	[Fact]
	public void BakeTexturesButtonBuildsAtlasAndCombinedMeshEachPress()
	{
		Player player = Scene("bakeTextures", 0);
		Assert.Contains("gui: label: Time to bake textures: 0 | button: Combine textures & build combined mesh", World.Run(player, "show"));
		// Pressing twice checks that a second bake rebuilds instead of adding: there are still 3
		// materials and 24 vertices.
		World.Run(player, "click Combine textures & build combined mesh", "click Combine textures & build combined mesh");
		MB3_TextureBaker tb = Comp<MB3_TextureBaker>("target");
		Assert.Equal(3, tb.textureBakeResults.materials.Length);
		Assert.Same(tb.textureBakeResults, Comp<MB3_MeshBaker>("target").textureBakeResults);
		Assert.Equal(24, Comp<MeshFilter>("target").sharedMesh.vertices.Length);
		// The materials in the bake result are in the same order as the objects' own materials in
		// objsToMesh.
		Assert.Equal(tb.objsToMesh.Select(o => o.GetComponent<Renderer>().sharedMaterial), tb.textureBakeResults.materials);
	}

	[Fact]
	public void SkinnedBoundsFollowTheBonesAndWithoutSkinLogTheError()
	{
		World.Start();
		Player player = new Player { FrameSleepMs = 0 };
		// The scene is loaded inside Logged so the error it writes while loading is captured.
		string log = Logged(() => World.Run(player, "scene skinnedBounds", "wait 1"));
		Assert.Contains("[error] Need to attach MB2_UpdateSkinnedMeshBoundsFromBones", log);
		SkinnedMeshRenderer smr = Comp<SkinnedMeshRenderer>("skinned");
		Assert.True(smr.localBounds.size.x > 0);
		// The mover is disabled so the hand-set position holds through the frame.
		Player.Find("bone2").GetComponent<MB_ExampleMover>().enabled = false;
		Player.Find("bone2").transform.position = new Vector3(3, 4, -2);
		player.Frame();
		// Center (1.5, 2, -1) and size (3, 4, 2) match a box stretching from the origin to (3, 4,
		// -2).
		Assert.Equal(new Vector3(1.5f, 2, -1), smr.localBounds.center);
		Assert.Equal(new Vector3(3, 4, 2), smr.localBounds.size);
	}

	[Fact]
	public void RampWarningTurnsOneArrowEachFrameFromLastToFirst()
	{
		Player player = Scene("rampWarning", 0);
		GameObject[] arrows = Comp<RampWarningObject>("rampWarning").arrowList;
		Assert.Equal(new[] { true, false, false, false }, arrows.Select(a => a.activeSelf));
		// Rounding to two places removes float noise from eulerAngles; each turn is 1.8 degrees.
		Func<float[]> turns = () => arrows.Select(a => (float)Math.Round(a.transform.eulerAngles.z, 2)).ToArray();
		Assert.Equal(new[] { 0f, 0f, 0f, 1.8f }, turns());
		player.Frame();
		player.Frame();
		// Frame by frame the turn moves from index 3 to index 2, 1 and 0, then wraps to 3 again,
		// which reaches 3.6.
		Assert.Equal(new[] { 0f, 1.8f, 1.8f, 1.8f }, turns());
		player.Frame();
		player.Frame();
		Assert.Equal(new[] { 1.8f, 1.8f, 1.8f, 3.6f }, turns());
	}

	[Fact]
	public void QuitFlagIsRemovedOnTriggerContact()
	{
		Player player = Scene("quitFlag");
		Assert.NotNull(Player.Find("quitFlag"));
		World.Run(player, "wait 2");
		// Engine.Roots is searched so the flag must be truly gone, while the bullet that touched
		// it remains.
		Assert.DoesNotContain(Engine.Roots(), r => r.name == "quitFlag");
		Assert.NotNull(Player.Find("bullet"));
	}

	[Fact]
	public void AttachedObjectKeepsItsOffsetToTheBullet()
	{
		Player player = Scene("attachToBullet", 0);
		Transform bullet = Player.Find("bullet").transform;
		Transform att = Player.Find("attached").transform;
		// Zeroing the velocity keeps the bullet at the set position for the frame; the attached
		// object keeps its +1 offset on y.
		bullet.GetComponent<Rigidbody>().velocity = Vector3.zero;
		bullet.position = new Vector3(4, -2, 3);
		player.Frame();
		Assert.Equal(new Vector3(4, -1, 3), att.position);
	}

	[Fact]
	public void RoundBoxPassesTheActionImpactToItsParent()
	{
		Player player = Scene("roundBox", 0);
		World.Run(player, "tap roundBox actionImpactAction", "tap roundBox actionImpactAction");
		Assert.Contains("countLabel [UILabel] at (0,0,0): \"impacts: 2\"", World.Run(player, "show"));
	}

	[Fact]
	public void LanguageSetupSwitchesKnownLanguagesOnly()
	{
		Player player = World.Start();
		// Korean is known, so it switches; Deutsch is unknown and leaves Korean in place; English
		// switches back.
		World.Run(player, "tap GameControl languageSetup 한국어");
		Assert.Equal("배경음악", Localization.Get("bgm"));
		World.Run(player, "tap GameControl languageSetup Deutsch");
		Assert.Equal("배경음악", Localization.Get("bgm"));
		World.Run(player, "tap GameControl languageSetup English");
		Assert.Equal("Music", Localization.Get("bgm"));
	}

	[Fact]
	public void PauseTargetStopsRefillsForFiveSecondsAndAShorterPauseDoesNotCutIt()
	{
		Player player = Scene("dummyPlay");
		string log = Logged(() => World.Run(player, "tap GameControl pauseTarget"));
		Assert.Contains("[sound] timeStop", log);
		Assert.Equal(1, Gc.gameData.IsPause);
		// One target is removed so that a refill would show up in the count.
		TargetProvider.Instance.activeTargets()[0].quit();
		int alive = TargetProvider.Instance.activeTargets().Count;
		// At 3 seconds a one-second pause is requested; at 4.8 seconds the game is still paused
		// with no refill, so the shorter request neither ends nor shortens the running pause.
		log = Logged(() => World.Run(player, "wait 3", "tap GameControl pauseTarget 1", "wait 1.8"));
		Assert.DoesNotContain("timeResume", log);
		Assert.Equal(1, Gc.gameData.IsPause);
		Assert.Equal(alive, TargetProvider.Instance.activeTargets().Count);
		// By 5.1 seconds the five-second pause has ended.
		log = Logged(() => World.Run(player, "wait 0.3"));
		Assert.Contains("[sound] timeResume", log);
		Assert.Equal(0, Gc.gameData.IsPause);
		World.Run(player, "wait 1.1");
		Assert.Equal(alive + 1, TargetProvider.Instance.activeTargets().Count);
		// a longer pause replaces a shorter one
		World.Run(player, "tap GameControl pauseTarget 1", "tap GameControl pauseTarget 3", "wait 2");
		Assert.Equal(1, Gc.gameData.IsPause);
	}

	[Fact]
	public void SplashDamageHitsOnlyOtherTargetsInRangeAndTargetAttackTakesScaledLife()
	{
		Player player = Scene("dummyPlay");
		TargetControl[] all = TargetProvider.Instance.activeTargets().ToArray();
		TargetControl source = all[0];
		// The arguments are the source name, a range of 3 and a damage of 0.25.
		World.Run(player, "tap GameControl splashDamageToAnotherTarget " + source.name + " 3 0.25");
		Assert.Equal(source.maxHealth, source.health);
		foreach(TargetControl tc in all.Skip(1))
		{
			bool near = Vector3.Distance(tc.transform.position, source.transform.position) <= 3;
			Assert.Equal(near ? tc.maxHealth - 0.25f : tc.maxHealth, tc.health);
		}
		// These checks make sure the scene has targets both inside and outside the range, so both
		// branches above were tested.
		Assert.Contains(all, tc => tc.health < tc.maxHealth);
		Assert.Contains(all, tc => tc != source && tc.health == tc.maxHealth);

		Gc.userData.LastScore = 50;
		TargetData td = new TargetData { attackDamage = 0.2f, rangeDamage = new RangeDamage { minScore = 0, maxScore = 100, minRatio = 1, maxRatio = 2 } };
		Gc.targetAttackPlayer(td);
		// 0.7 fits a ratio of 1.5 for a score of 50, halfway between 0 and 100, times 0.2 damage
		// taken from a life of 1.
		Assert.Equal(0.7f, Gc.gameData.Life, 4);
		// Three more hits of 0.3 bring life to zero or below, and one frame then moves the game to
		// instantResult.
		for(int i = 0; i < 3; i++) Gc.targetAttackPlayer(td);
		player.Frame();
		Assert.Equal(DCGameStep.instantResult, Gc.gameStep);
	}

	[Fact]
	public void InitAllRoundStageRestartsEveryTournamentsRoundsAndSaves()
	{
		Player player = World.Start();
		UserData ud = Gc.userData;
		ud.LastScore = 30;
		foreach(CheckPointData cpd in ud.checkPoint)
		{
			cpd.RoundsNum = 2;
			cpd.RoundsScore = 90;
			cpd.Score = 40;
		}
		World.Run(player, "tap GameControl initAllRoundStage");
		// Restart reloads the saved data, so checking the new userData proves the values were
		// saved; RoundsScore is now taken from Score (40).
		World.Restart();
		UserData saved = Gc.userData;
		Assert.Equal(0, saved.LastScore);
		Assert.All(saved.checkPoint, c => Assert.Equal(0, c.RoundsNum));
		Assert.All(saved.checkPoint, c => Assert.Equal(40, c.RoundsScore));
	}

	[Fact]
	public void EffectsEndByThemselves()
	{
		Player player = Scene("spritePiece", 0.2f);
		Assert.Contains("ptcSprite: sprite spark", World.Run(player, "show"));
		// The spark effect is gone by 0.6 seconds after the scene starts.
		World.Run(player, "wait 0.4");
		Assert.False(Player.Find("starter").GetComponent<PlayStarter>().target.isStarted);
		Assert.DoesNotContain("spark", World.Run(player, "show"));

		ParticleControl ptc = DCUtility.effectPop(DCObjectType.ptc_explosion, Vector3.zero).GetComponent<ParticleControl>();
		World.Run(player, "wait 0.9");
		// The explosion is still running at 0.9 seconds and has stopped by 1.1.
		Assert.True(ptc.isStarted);
		World.Run(player, "wait 0.2");
		Assert.False(ptc.isStarted || ptc.gameObject.activeSelf);

		GameObject frag = DCUtility.effectPop(DCObjectType.bottle_frag, new Vector3(1, 2, 3));
		FragmentControl fc = frag.GetComponent<FragmentControl>();
		Rigidbody piece = fc.fragmentAnchor.GetChild(0).rigidbody;
		// A fragment moves under physics while it is in flight.
		Assert.False(piece.isKinematic);
		World.Run(player, "wait 1.2");
		Assert.True(fc.enabled);
		World.Run(player, "wait 0.6");
		Assert.False(fc.enabled);
		Assert.True(piece.isKinematic);
		// At 1.8 seconds the fragment effect disables itself, makes its pieces kinematic and moves
		// to (-1000, -1000, -1000); the next effectPop hands back the same object.
		Assert.Equal(new Vector3(-1000, -1000, -1000), frag.transform.position);
		Assert.Same(frag, DCUtility.effectPop(DCObjectType.bottle_frag, Vector3.zero));
	}
}
