/*
 * Drives the in-game HUD: a 45-second countdown gauge, the player's live rank between the nearest
 * simulated opponents, the bullseye combo and the speedloader count. startup resets the timer and
 * the tracking fields, then hooks updateRank, updateBullsEyeCombo and updateSpeedLoaderNum to game
 * and user data change events. Update counts down and calls updateRank every checkInterval
 * seconds, and updateRank also runs on each score change. Each updateRank compares its result with
 * the rank and neighbour names the previous call saved, and uses that to pick animations and
 * banners. Once the timer reaches zero, Update waits gameOverWait seconds and then moves to the
 * instant result step.
 */
using UnityEngine;

public class MainUIControl : DCAnimSimpleObject 
{

	public UISlider timeGaugeObject;
	public UILabel timeLabel;
	public UILabel bullsEyeComboLabel;

	GameData gd;

	public GameObject prevScoreAnchor;
	public GameObject myScoreAnchor;
	public GameObject nextScoreAnchor;

	public GameObject distToPrev;
	public GameObject distToNext;

	public UILabel[] prevScoreLabel;
	public UILabel[] myScoreLabel;
	public UILabel[] nextScoreLabel;
	public UILabel distToPrevLabel;
	public UILabel distToNextLabel;
	public UILabel speedLoaderNumLabel;

	public UISprite prevReloadMark;
	public UISprite prevBullsMark;
	public UISprite nextReloadMark;
	public UISprite nextBullsMark;

	// time out wait
	float gameOverTimer = 0.0f;
	/// <summary>
	/// Seconds between the timer reaching zero and the step change.
	/// </summary>
	public float gameOverWait = 1.0f;
	public Color roundPassColor;
	public Color roundFaileColor;

	public float checkInterval = 2.0f;

	CheckPointData cpd;

	public UITweener bullsEyeComboTween;

	public GameObject trophyMarkObj;
	public UISprite trophySprite;

	public GameObject roundPassObject;
	public UISprite roundPassSprite;
	public UILabel roundPassLabel;

	/// <summary>
	/// Play time accumulated since the last updateRank. It is passed to simulOppData so opponents
	/// advance by the real elapsed time, which is shorter than checkInterval when a score change
	/// triggers the update early.
	/// </summary>
	public float simuleTime = 0.0f;

	// 순위 획득
	public void updateRank()
	{
		gd.currentBullsRatio = TargetProvider.Instance.getBullsEyeRatio();
		gd.currentFireSpeed = TargetProvider.Instance.getFireSpeed();
		gd.simulOppData(simuleTime);
		// Pass threshold for the current round. A rank at or below it gets roundPassColor, so with
		// a line of 10, ranks 1 to 10 pass and 11 fails.
		int checkRank = GameControl.Instance.rewardData.roundClearLine[GameControl.Instance.userData.getCheckpointData(GameControl.Instance.tournamentType).RoundsNum];
		simuleTime = 0.0f;

		// 내 순위
		int score = GameControl.Instance.userData.LastScore;
		int rank = gd.getRank(score);
		int lastMyRank = rank;
		gd.lastRank = rank;
		myScoreLabel[0].text = DCUtility.getNumberSeqString(rank);
		myScoreLabel[0].color = rank <= checkRank ? roundPassColor : roundFaileColor;
		myScoreLabel[1].text = GameControl.Instance.userName;
		myScoreLabel[2].text = score.ToString();
		OppData prevOpp;
		OppData nextOpp = null;
		// The distance label shows prevOpp.score - score after a plus sign, so 1200 against 1000
		// shows +200. If no such opponent exists, the row and its distance are hidden.
		prevOpp = gd.getOppByScoreNear(score, true);
		if(prevOpp != null)
		{
			rank = gd.getRank(prevOpp.score);
			prevScoreAnchor.SetActive(true);
			prevScoreLabel[0].text = DCUtility.getNumberSeqString(rank);
			prevScoreLabel[0].color = rank <= checkRank ? roundPassColor : roundFaileColor;
			prevScoreLabel[1].text = prevOpp.name;
			prevScoreLabel[2].text = prevOpp.score.ToString();
			prevReloadMark.gameObject.SetActive(prevOpp.reloadState);
			// The bullseye mark shows only when the reload mark is off, so a row shows at most one
			// state icon.
			prevBullsMark.gameObject.SetActive(!prevOpp.reloadState && prevOpp.bullsState);
			distToPrev.SetActive(true);
			distToPrevLabel.text = string.Format("+{0}", (prevOpp.score - score).ToString());
		}
		else
		{
			prevScoreAnchor.SetActive(false);
			distToPrev.SetActive(false);
		}
				
		nextOpp = gd.getOppByScoreNear(score, false);
		if(nextOpp != null)
		{
			rank = gd.getRank(nextOpp.score);
			if(!nextScoreAnchor.activeSelf)
			{
				nextScoreAnchor.SetActive(true);
			}

			// The next row is shown one place below the rank getRank returns for that opponent's
			// score, so 5 becomes 6th, and that same value decides its colour.
			nextScoreLabel[0].text = DCUtility.getNumberSeqString(rank+1);
			nextScoreLabel[0].color = rank+1 <= checkRank ? roundPassColor : roundFaileColor;
			nextScoreLabel[1].text = nextOpp.name;
			nextScoreLabel[2].text = nextOpp.score.ToString();
			nextReloadMark.gameObject.SetActive(nextOpp.reloadState);
			nextBullsMark.gameObject.SetActive(!nextOpp.reloadState && nextOpp.bullsState);
			distToNext.SetActive(true);
			distToNextLabel.text = string.Format("-{0}", (score - nextOpp.score).ToString());
		}
		else
		{
			nextScoreAnchor.SetActive(false);
			distToNext.SetActive(false);
		}

		// 움직임
		if(myOldRank != 0 && myOldRank != lastMyRank)
		{
			// A larger old rank number means the player climbed: their row plays rankUp and both
			// neighbour rows play rankDown, and a fall plays the reverse. An old rank of 0 only
			// occurs before the first call after startup, and the check above excludes it.
			if(myOldRank > lastMyRank)
			{
				myScoreAnchor.animation.Play("ui-mainUI-rankUp");
				prevScoreAnchor.animation.Play("ui-mainUI-rankDown");
				nextScoreAnchor.animation.Play("ui-mainUI-rankDown");
			}
			else
			{
				myScoreAnchor.animation.Play("ui-mainUI-rankDown");
				prevScoreAnchor.animation.Play("ui-mainUI-rankUp");
				nextScoreAnchor.animation.Play("ui-mainUI-rankUp");
			}
		}
		// Trophy and pass/fail banners change only when at least one neighbouring opponent exists.
		if(prevOpp != null || nextOpp != null)
		{ 
			// 순위 텍스트 설정
			switch(lastMyRank)
			{
				case 1: case 2: case 3:
					// In ranks 1 to 3 the trophy named after the rank pops in again whenever the
					// rank moves within the top three. msgTrophyOn makes leaving the top three
					// play the out animation only once.
					if(!msgTrophyOn || myOldRank != lastMyRank)
					{
						trophySprite.spriteName = "img_trophy" + lastMyRank;
						trophySprite.MakePixelPerfect();
						trophyMarkObj.animation.PlayQueued("ui-mainUI-trophy-pop", QueueMode.PlayNow);
						msgTrophyOn = true;
					}
					break;
				default:
					if(msgTrophyOn)
					{
						trophyMarkObj.animation.PlayQueued("ui-mainUI-trophy-out", QueueMode.PlayNow);
						msgTrophyOn = false;
					}
					break;
			}

			// msgRoundPassFlag makes a banner pop only when the player changes side of clearLine.
			// Moving into it pops pass with the rankIn sound, dropping out pops failure, and
			// staying on one side does nothing.
			if(lastMyRank <= clearLine)
			{
				if(msgRoundPassFlag == MsgRoundPassFlag.noData || msgRoundPassFlag == MsgRoundPassFlag.failure)
				{
					DCUtility.soundPop("rankIn");
					msgRoundPassFlag = MsgRoundPassFlag.pass;
					roundPassLabel.text = Localization.Get("pass");
					roundPassSprite.spriteName = "img_strip01";
					roundPassLabel.MakePixelPerfect();
					roundPassObject.animation.PlayQueued("ui-mainUI-roundPass-pop", QueueMode.PlayNow);
				}
			}

			if(lastMyRank > clearLine)
			{
				if(msgRoundPassFlag == MsgRoundPassFlag.noData || msgRoundPassFlag == MsgRoundPassFlag.pass)
				{
					msgRoundPassFlag = MsgRoundPassFlag.failure;
					roundPassLabel.text = Localization.Get("failure");
					roundPassSprite.spriteName = "img_strip02";
					roundPassLabel.MakePixelPerfect();
					roundPassObject.animation.PlayQueued("ui-mainUI-roundPass-pop", QueueMode.PlayNow);
				}
			}
		}
		// If the player's rank is unchanged but a neighbour's name differs, opponents have swapped
		// places around the player, so only that row animates. The empty names set in startup
		// suppress this on the first call.
		if(myOldRank == lastMyRank)
		{
			if(prevOpp != null)
			{
				if(oldPrevRanker != string.Empty && oldPrevRanker != prevOpp.name)
				{
					prevScoreAnchor.animation.Play("ui-mainUI-rankUp");
				}
			}
			if(nextOpp != null)
			{
				if(oldNextRanker != string.Empty && oldNextRanker != nextOpp.name)
				{
					nextScoreAnchor.animation.Play("ui-mainUI-rankDown");
				}
			}
		}

		// These are saved for the next call's comparisons. A missing neighbour keeps its previous
		// name.
		if(prevOpp != null)
		{
			oldPrevRanker = prevOpp.name;
		}
		if(nextOpp != null)
		{
			oldNextRanker = nextOpp.name;
		}
		myOldRank = lastMyRank;
		oldScore = score;
	}

	public void updateBullsEyeCombo()
	{
		// At zero combo the label is hidden. Otherwise the tween restarts from the beginning, so
		// each combo change replays it.
		if(GameControl.Instance.gameData.BullsEyeComobo == 0)
		{
			bullsEyeComboLabel.gameObject.SetActive(false);
		}
		else
		{
			bullsEyeComboLabel.gameObject.SetActive(true);
			bullsEyeComboTween.ResetToBeginning();
			bullsEyeComboTween.PlayForward();
			bullsEyeComboLabel.text = string.Format("{0} combo", GameControl.Instance.gameData.BullsEyeComobo.ToString());
		}
	}


	/// <summary>
	/// Each handler is taken off before it is added, so a further startup keeps one subscription
	/// per event.
	/// </summary>
	public override void startup()
	{
		// The field starts at 0, which Update would read as an expired timer, so -1 marks the
		// round as running.
		gameOverTimer = -1.0f;
		base.startup();

		gd = GameControl.Instance.gameData;
		gd.Timer = 45.0f;
		// The gauge shows the remaining fraction of 45 seconds, so 22.5 s left gives 0.5.
		timeGaugeObject.value = gd.Timer/45.0f;
		timeLabel.text = gd.Timer.ToString("0.0");

		cpd = GameControl.Instance.getCheckPointData();
		// clearLine has to be set before the updateRank at the end of startup, because the
		// pass/fail banners compare against it.
		clearLine = GameControl.Instance.rewardData.roundClearLine[cpd.RoundsNum];
		
		GameControl.Instance.gameData.OnBullsComboChange -= updateBullsEyeCombo;
		GameControl.Instance.gameData.OnBullsComboChange += updateBullsEyeCombo;
		updateBullsEyeCombo();
		GameControl.Instance.userData.OnLastScoreChange -= updateRank;
		GameControl.Instance.userData.OnLastScoreChange += updateRank;
		GameControl.Instance.userData.OnSpeedLoaderChange -= updateSpeedLoaderNum;
		GameControl.Instance.userData.OnSpeedLoaderChange += updateSpeedLoaderNum;
		GameControl.Instance.gameData.OnAdditionalSpeedloadNum -= updateSpeedLoaderNum;
		GameControl.Instance.gameData.OnAdditionalSpeedloadNum += updateSpeedLoaderNum;
		
		// The tracking fields are reset before the first updateRank, so it plays no movement or
		// neighbour animation and both banners start from their hide animations.
		msgTrophyOn = false;
		msgRoundPassFlag = MsgRoundPassFlag.noData;
		trophyMarkObj.animation.PlayQueued("ui-mainUI-trophy-hide", QueueMode.PlayNow);
		roundPassObject.animation.PlayQueued("ui-mainUI-roundPass-hide", QueueMode.PlayNow);

		timer = 0.0f;
		myOldRank = 0;
		oldScore = 0;
		oldNextRanker = oldPrevRanker = string.Empty;
		updateRank();

		updateSpeedLoaderNum();
		simuleTime = 0.0f;
	}

	// Update is called once per frame
	float timer;
	int myOldRank;
	int oldScore;
	string oldNextRanker;
	string oldPrevRanker;
	int clearLine;
	bool msgTrophyOn;
	enum MsgRoundPassFlag
	{
		noData=0,
		pass=1,
		failure=2
	};
	MsgRoundPassFlag msgRoundPassFlag;
	void Update () {

		if(!isStarted)
			return;

		if(gameOverTimer >= 0.0f)
		{
			gameOverTimer += Time.deltaTime;
			// Once gameOverWait seconds have passed since the timeout, the game moves to the
			// instant result step. Until then, the early return below stops both the countdown and
			// the rank updates.
			if(gameOverTimer > gameOverWait)
			{
				int lastResult = GameControl.Instance.userData.LastScore;
				int rank = gd.getRank(lastResult);
				RewardData rewardData = GameControl.Instance.rewardData;

				CheckPointData cpd = GameControl.Instance.getCheckPointData();
				
				if(rank > rewardData.roundClearLine[cpd.RoundsNum])
				{
					GameControl.Instance.nextStep(DCGameStep.instantResult);
				}
				else
				{
					GameControl.Instance.nextStep(DCGameStep.instantResult);
				}
			}
			return;
		}
		timer += Time.deltaTime;
		// simuleTime keeps growing until whichever path next calls updateRank resets it.
		simuleTime += Time.deltaTime;
		if(timer > checkInterval)
		{
			timer = 0.0f;
			updateRank();
		}

		gd.Timer -= Time.smoothDeltaTime;
		// Clamping to exactly 0 lets the equality test below reliably catch the end of the
		// countdown.
		if( gd.Timer < 0.0f)
				gd.Timer = 0.0f;
		timeGaugeObject.value = gd.Timer/45.0f;
		timeLabel.text = gd.Timer.ToString("0.0");
		if(gd.Timer == 0.0f)
		{
			gameOverTimer = 0.0f;
		}
	}

	public void buttonAct_pauseMenu()
	{
		DCObjectProvider.Instance.startupObject(DCObjectType.pauseMenu);
	}

	void updateSpeedLoaderNum()
	{
		// Practice games count the game data's practice loaders and other tournaments count the
		// user's loaders. Either way the additional loaders are added, so 3 plus 2 shows 5. Both
		// speedloader change events call this.
		if(GameControl.Instance.tournamentType == (int)GameTournament.practice)
		{
			speedLoaderNumLabel.text = (GameControl.Instance.gameData.PracticeSPLoaderNum+GameControl.Instance.gameData.AdditionalSpeedloadNum).ToString();
		}
		else
		{
			speedLoaderNumLabel.text = (GameControl.Instance.userData.SpeedLoaderNum+GameControl.Instance.gameData.AdditionalSpeedloadNum).ToString();
		}
	}
}
