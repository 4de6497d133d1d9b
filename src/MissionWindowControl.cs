/*
 * Runs a timed mission event in which the player has 30 seconds to reach 10 missions. startup
 * shows an intro tab for two seconds, then MissionCountPop refills the timer and switches to the
 * play tab. UpdateMissionLabel runs on each mission count change and ends the event with success
 * at 10. Otherwise Update counts down, waits gameOverWait seconds after zero, and then chooses
 * success or failure by the count.
 */
using UnityEngine;

public class MissionWindowControl : DCAnimSimpleObject {

	public GameObject[] pageTab;
	public UILabel missionLable;
	public UILabel missionDescLabel;
	public UISlider timeGaugeObject;
	public UILabel timeLabel;

	float gameOverTimer = 0.0f;
	public float gameOverWait = 1.0f;

	float timer;

	GameData gd;
	public override void startup()
	{
		// A repeated startup while running is ignored, so the timer and count are not reset
		// mid-event.
		if(isStarted)
		{
			return;
		}
		base.startup();

		gameOverTimer = -1.0f;
		gd = GameControl.Instance.gameData;
		gd.Timer = 30.0f;
		GameControl.Instance.gameData.OnCurrentMissionChange -= UpdateMissionLabel;
		GameControl.Instance.gameData.OnCurrentMissionChange += UpdateMissionLabel;
		missionDescLabel.text = string.Format(Localization.Get("missionDesc"), 10);
		GameControl.Instance.gameData.CurrentMissionNum = 0;

		timeGaugeObject.value = gd.Timer/30.0f;
		timeLabel.text = gd.Timer.ToString("0.0");
		
		DCAnimation.removeAnimation(gameObject);
		
		DCObject.tabSelect(pageTab, 0);

		// msg 2초간 딜레이 시작
		DCAnimation.addWaitAnim(gameObject, 2, MissionCountPop);

		UpdateMissionLabel();
	}

	public void buttonAct_pauseMenu()
	{
		DCObjectProvider.Instance.startupObject(DCObjectType.pauseMenu);
	}

	void MissionCountPop()
	{
		// Update already counts down during the two-second intro, so the timer is refilled here to
		// give the full 30 seconds of play.
		gd.Timer = 30.0f;
		DCObject.tabSelect(pageTab, 1);
		
	}
	
	public void UpdateMissionLabel()
	{
		missionLable.text = string.Format("[ff2233]{0}[-]/{1}",
		                                  GameControl.Instance.gameData.CurrentMissionNum,
		                                  10);
		if(GameControl.Instance.gameData.CurrentMissionNum >= 10 &&
		   isStarted)
		{

			// isStarted is cleared first so Update stops and the success step is requested only
			// once.
			isStarted = false;
			GameControl.Instance.nextStep(DCGameStep.eventSuccess);
		}
	}

	void Update()
	{
		if(!isStarted)
			return;

		if(gameOverTimer >= 0.0f)
		{
			gameOverTimer += Time.deltaTime;
			if(gameOverTimer > gameOverWait)
			{
				// Clearing isStarted stops later frames from requesting the step again.
				isStarted = false;
				if(GameControl.Instance.gameData.currentMissionNum >= 10)
				{
					GameControl.Instance.nextStep(DCGameStep.eventSuccess);
				}
				else
				{
					GameControl.Instance.nextStep(DCGameStep.eventFailed);
				}
			}
			return;
		}
		timer += Time.deltaTime;
		gd.Timer -= Time.smoothDeltaTime;
		if( gd.Timer < 0.0f)
				gd.Timer = 0.0f;
		timeGaugeObject.value = gd.Timer/30.0f;
		timeLabel.text = gd.Timer.ToString("0.0");
		if(gd.Timer == 0.0f)
		{
			gameOverTimer = 0.0f;
		}
	}
}
