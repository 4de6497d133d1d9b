/*
 * Runs the game's screen flow and holds shared play state as one persistent component reached
 * through Instance. startup loads user data, applies sound and language settings, and starts a
 * coroutine that fetches the current time from a server; when the coroutine ends it calls nextStep
 * with the current step. nextStep usually closes the old step's objects through endPrevStep before
 * opening the new step's objects through DCObjectProvider and the layer. Between rounds,
 * oppDataInit fills the opponent score table and oppDataOrder ranks it, carrying the top finishers
 * into the next round. Other components also call in here for item, gun and cost lookups,
 * purchases, target events, pausing and saving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameControl : DCObject
{
	public float GameIntroTime = 2f;
	/// <summary>
	/// Set to 0 or 1 from the user's music setting at startup, or to any value given to
	/// musicVolChange; only musicVolChange applies it to the title music's audio source.
	/// </summary>
	public float musicVolmue = 0f;
	/// <summary>
	/// In staticRun, getUserData returns the userData assigned in the scene and saveUserData does
	/// nothing; any other mode reads and writes userData through DCFileManager.
	/// </summary>
	public enum RunMode
	{
		staticRun = 0,
		dynamicRun
	}
	/// <summary>
	/// Replaced by the player's name when the player connection succeeds, and by "Player" when it
	/// fails.
	/// </summary>
	public string userName = "player";
	public Font unicodeFont;
	
	// Singleton
	static GameControl instance;
	
	//Game Run Mode
	public RunMode runMode;

	//Data
	public GameData gameData;
	/// <summary>
	/// Loaded in startup through getUserData, and the source of checkpoints, currency and settings
	/// for every other method here.
	/// </summary>
	public UserData userData;
	/// <summary>
	/// roundParticipant and roundClearLine are indexed by round number, and tournamentData by
	/// tournamentType.
	/// </summary>
	public RewardData rewardData;
	/// <summary>
	/// Built in startup from the decrypted bucks and coin counts in userData.
	/// </summary>
	public MemoryData memoryData;
	
	//Leveling Curve
	public AnimationCurve oppLevelingCurve;
	public AnimationCurve oppLevelRoundCurve;
	
	/// <summary>
	/// Set to an empty string when the player connection fails.
	/// </summary>
	public string userID;
	
	//Item List
	public ItemData[] itemData;
	
	//Gun List
	public GunProperty[] gunProperty;

	//Cost per retry
	public DCCost[] retrySeasonCost;
	public DCCost[] retryRoundCost;
	
	//Cost per season restart
	public UpgradeCost[] seasonRestartCost;
	
	//Game step;
	public DCGameStep gameStep;
	
	//Tournament type
	public int tournamentType;
	
	//Camera
	public GameObject camObject;
	public Transform camMainTitlePoint;
	/// <summary>
	/// Target position of the camera tween in startMsgStart.
	/// </summary>
	public Transform gamePlayPoint;
	public Transform bulletFireDisplayPoint;
	
	//Opp List
	public List<OppData> oppList;
	/// <summary>
	/// Opponents ranked inside the clear line the last time oppDataOrder split ranks; oppDataInit
	/// reuses them for the next round when the count matches.
	/// </summary>
	List<OppData> passOppList;
	
	//BGM
	public DCAudioControl mainTitleBGM;
	//Layering
	public DCLayer layer;
	
	/// <summary>
	/// Reset to 0 by startup and raised by each titleIntroStart; the review reward popup checks for
	/// the value 2.
	/// </summary>
	public int isGameStart;
	public ArrowControl currentArrow;
	/// <summary>
	/// Looked up by the object name "AdMedManager" in Awake, so the scene must contain that object
	/// or GetComponent is called on null.
	/// </summary>
	public AdMedManager adMedManager;
	
	/// <summary>
	/// When no instance is registered, a new GameObject carrying a fresh GameControl is created;
	/// that copy has none of the scene-assigned references.
	/// </summary>
	public static GameControl Instance
	{
		get
		{
			if(instance == null)
			{
				Debug.LogWarning("No singleton exists! Creating new one.");
				GameObject newObj = new GameObject("GameControl");
				instance = newObj.AddComponent<GameControl>();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// The first GameControl registers itself and survives scene loads; any later one removes its
	/// own GameControl component. If the player connection is not up yet, a one-shot result handler
	/// is subscribed before Connect is called.
	/// </summary>
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		
		else if(instance != this)
		{
			Debug.LogWarning("A singleton already exists! Destroying new one.");
			Destroy(this);
		}

		if(!GooglePlayConnection.CheckState())
		{
			GooglePlayConnection.ActionConnectionResultReceived +=	ActionConnectionResultReceived;
			GooglePlayConnection.Instance.Connect();
		}
		
		adMedManager = GameObject.Find("AdMedManager").GetComponent<AdMedManager>();
	}
	
	/// <summary>
	/// Unsubscribes first, so the handler runs once for each Connect call that subscribed it.
	/// </summary>
	void ActionConnectionResultReceived(GooglePlayConnectionResult result)
	{

		GooglePlayConnection.ActionConnectionResultReceived -=	ActionConnectionResultReceived;
		if(result.IsSuccess) {
			Debug.Log("Connected!");
			
			GooglePlayerTemplate player = GooglePlayManager.Instance.player;
			userID   = player.playerId;
			userName = player.name;
		} else {
			Debug.Log("Cnnection failed with code: " + result.code.ToString());
			
			userID = string.Empty;
			userName = "Player";
		}
	}
	
	/// <summary>
	/// Static one-shot handler for the billing connection result; it removes itself and only logs
	/// the outcome.
	/// </summary>
	static void OnBillingConnected(BillingResult result) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if(result.IsSuccess) {
			//Store connection sucsesseful
			Debug.Log("InApp Connected");
		} else {
			Debug.Log("InApp Connection failed");
		}
	}
	
	/// <summary>
	/// Order matters: userData must be loaded before memoryData, volume and language read from it,
	/// and layer and passOppList must exist before any step runs. gameStep is set to titleIntro
	/// here, but nothing is shown until dailyServerCheck finishes and calls nextStep(gameStep).
	/// </summary>
	override public void startup()
	{
		isGameStart = 0;
		
		base.startup ();

		//InApp Connect
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		AndroidInAppPurchaseManager.Client.Connect();
		
		
		if (GooglePlayConnection.CheckState()){ 
			GooglePlayerTemplate player = GooglePlayManager.Instance.player;
			userID   = player.playerId;
			userName = player.name;
		}
		
		layer = new DCLayer();
		
		passOppList = new List<OppData>();

		//UserData Load
		userData = getUserData();
		memoryData = new MemoryData(0, DCUtility.decryptInt(userData.bucksNum), DCUtility.decryptInt(userData.coinNum));
		
		// AudioListener.volume is global, so the sound setting mutes or unmutes every audio source
		// at once.
		AudioListener.volume = (userData.enableSound) ? 1 : 0;
		musicVolmue = (userData.enableMusic) ? 1 : 0;
		
		Localization.instance.currentLanguage = userData.languageName;
		
		gameStep = DCGameStep.titleIntro;
		// Started by name, so the string must match the coroutine method dailyServerCheck.
		StartCoroutine("dailyServerCheck");
	}
	
	public void musicVolChange(float vol)
	{
		musicVolmue = vol;
		mainTitleBGM.audio.volume = musicVolmue;
	}
	
	public bool eventGameisActive()
	{
		return isEventGame;
	}
	/// <summary>
	/// Most cases close the step held in gameStep, store the new step and start it. eventGamePlay
	/// changes neither; eventSuccess and eventFailed store the step without closing the old one.
	/// Example: from roundInfo, nextStep(stagePlay) stops the title music, preloads an ad, runs
	/// roundInfoEnd, then stagePlayStart.
	/// </summary>
	public void nextStep(DCGameStep gStep)
	{
		Debug.Log("nextStep <- " + gStep + " -----------------------------");
		
		switch(gStep)
		{
		case DCGameStep.titleIntro:
			mainTitleBGM.startup();
			// On the first title show from dailyServerCheck, gameStep is already titleIntro, so
			// titleIntroEnd runs on the freshly created layer before titleIntroStart.
			endPrevStep(gameStep);
			gameStep = DCGameStep.titleIntro;
			titleIntroStart();
			break;
			
		case DCGameStep.stageStartMsg:
			endPrevStep(gameStep);
			gameStep = DCGameStep.stageStartMsg;
			// startMsgStart itself ends by calling nextStep(stagePlay), so this step passes into
			// play within the same call.
			startMsgStart();
			break;
			
		case DCGameStep.eventGamePlay:
			eventGamePlayStart();
			break;
		case DCGameStep.selectTournament:
			endPrevStep(gameStep);
			gameStep = DCGameStep.selectTournament;
			selectTournamentStart();
			break;
			
		case DCGameStep.tournamentIntro:
			endPrevStep(gameStep);
			gameStep = DCGameStep.tournamentIntro;
			tournamentIntroStart();
			break;
			
		case DCGameStep.tournamentInfo:
			endPrevStep(gameStep);
			gameStep = DCGameStep.tournamentInfo;
			tournamentInfoStart();
			break;
			
		case DCGameStep.roundInfo:
			endPrevStep(gameStep);
			gameStep = DCGameStep.roundInfo;
			roundInfoStart();
			break;
			
		case DCGameStep.stagePlay:
			mainTitleBGM.quit();
			adMedManager.LoadInitializeAd();
			endPrevStep(gameStep);
			gameStep = DCGameStep.stagePlay;
			stagePlayStart();
			break;
			
		case DCGameStep.instantResult:
			endPrevStep(gameStep);
			gameStep = DCGameStep.instantResult;
			instantResultStart();
			break;
			
		case DCGameStep.stageResult:
			mainTitleBGM.startup();
			
			endPrevStep(gameStep);
			gameStep = DCGameStep.stageResult;
			stageResultStart();
			break;
			
		case DCGameStep.practiceResult:
			mainTitleBGM.startup();
			
			endPrevStep(gameStep);
			gameStep = DCGameStep.practiceResult;
			stagePracticeResultStart();
			break;
			
		case DCGameStep.eliminated:
			mainTitleBGM.startup();
			endPrevStep(gameStep);
			gameStep = DCGameStep.eliminated;
			stageEliminatedStart();
			break;
			
		case DCGameStep.seasonResult:
			endPrevStep(gameStep);
			gameStep = DCGameStep.seasonResult;
			seasonResultStart();
			break;
			
		case DCGameStep.eventSuccess:
			gameStep = DCGameStep.eventSuccess;
			eventGameSuccessStart();
			break;
		case DCGameStep.eventFailed:
			gameStep = DCGameStep.eventFailed;
			eventGameFailedStart();
			break;
		}
	}
	
	/// <summary>
	/// Steps without a case here, such as the event steps, have nothing closed when they are left.
	/// </summary>
	public void endPrevStep(DCGameStep gStep)
	{
		Debug.Log("endPrevStep <- " + gStep + " -----------------------------");
		
		switch(gStep)
		{
		case DCGameStep.titleIntro:
			titleIntroEnd();
			break;
		case DCGameStep.stageStartMsg:
			startMsgEnd();
			break;
		case DCGameStep.selectTournament:
			selectTournamentEnd();
			break;
			
		case DCGameStep.tournamentInfo:
			tournamentInfoEnd();
			break;
			
		case DCGameStep.tournamentIntro:
			tournamentIntroEnd();
			break;
		case DCGameStep.roundInfo:
			roundInfoEnd();
			break;
		case DCGameStep.stagePlay:
			stagePlayEnd();
			break;
		case DCGameStep.instantResult:
			instantResultEnd();
			break;
		case DCGameStep.stageResult:
			stageResultEnd();
			break;
		case DCGameStep.practiceResult:
			stagePracticeResultEnd();
			break;
		case DCGameStep.eliminated:
			stageEliminatedEnd();
			break;
		case DCGameStep.seasonResult:
			seasonResultEnd();
			break;
		}
	}
	
	/// <summary>
	/// Resets the camera, quits every active object, then opens the title menu and background and
	/// registers the menu with the layer so titleIntroEnd can close it.
	/// </summary>
	public void titleIntroStart()
	{
		camObject.transform.localPosition = Vector3.zero;
		camObject.transform.localEulerAngles = Vector3.zero;	

		DCObjectProvider.Instance.quitAllActivedObject();
		DCObjectProvider.Instance.startupObject(DCObjectType.titleMenu);
		DCObjectProvider.Instance.startupObject(DCObjectType.background);
		
		layer.addObjectType(DCObjectType.titleMenu);
		
		isGameStart++;
		
		// Only on the second title show since startup, and only while the "reviewConfirm" flag is
		// unset, is the review reward popup opened.
		if(isGameStart == 2)
		{
			if(!userData.isFlagList("reviewConfirm"))
			{
				DCObjectProvider.Instance.startupObject(DCObjectType.reviewReward);
			}
		}
		
		// Set by dailyBuckReward after the server time check and cleared by CloseEventWindow.
		if(isEventWindow)
		{
			DCObjectProvider.Instance.startupObject(DCObjectType.eventGamePop);
		}
	}
	
	public void titleIntroEnd()
	{
		layer.quitAllContents();
		layer.removeAllContents();
	}

	/// <summary>
	/// Plays the event game as a practice tournament from mission 0. It clears the layer itself
	/// because nextStep does not call endPrevStep for this step; the remaining calls match
	/// tournamentIntroStart.
	/// </summary>
	public void eventGamePlayStart()
	{
		Debug.Log ("eventGamePlayStart <------------------------------");
		tournamentType = (int)GameTournament.practice;
		gameData.currentMissionNum = 0;
		
		layer.quitAllContents();
		layer.removeAllContents();
		
		DCObjectProvider.Instance.startupObject(DCObjectType.tournamentIntro);
		
		DCObjectProvider.Instance.quitObject(DCObjectType.background);
		DCObjectProvider.Instance.quitObject(DCObjectType.tournamentSimpleInfo);
		DCObjectProvider.Instance.startupObject(DCObjectType.bgControl, tournamentType);
		
		adMedManager.ShowInitializeAd();
	}
	
	public void eventGameSuccessStart()
	{
		DCObjectProvider.Instance.startupObject(DCObjectType.eventGameSuccess);

	}

	public void eventGameFailedStart()
	{
		DCObjectProvider.Instance.startupObject(DCObjectType.eventGameFailed);
	}
	/// <summary>
	/// For checkpoints 1 to 3, unlocks each one whose previous checkpoint has reached SeasonNum 2
	/// or more. Because the loop walks upward, checkpoints 1 and 2 can both unlock in one call if 0
	/// and 1 have each reached season 2. userData must hold at least four checkpoints.
	/// </summary>
	void unlockTournament()
	{
		for(int i=1; i<4; i++)
		{
			if(userData.getCheckpointData(i-1).SeasonNum >= 2 && userData.getCheckpointData(i).isLocked)
			{
				userData.getCheckpointData(i).isLocked = false;
			}
		}
	}
	
	public void selectTournamentStart()
	{
		unlockTournament();
		
		// Repeats the unlock rule for the current tournament only; the range 0 to 2 keeps
		// tournamentType + 1 at index 3 or below.
		if(tournamentType >= 0 && tournamentType <= 2)
		{
			if(userData.getCheckpointData(tournamentType).SeasonNum >= 2 && userData.getCheckpointData(tournamentType+1).isLocked)
			{
				userData.getCheckpointData(tournamentType+1).isLocked = false;
			}
		}
		
		(DCObjectProvider.Instance.getObject(DCObjectType.background) as BackgroundControl).hideTitle(false);
		
		DCObjectProvider.Instance.startupObject(DCObjectType.background);
		DCObjectProvider.Instance.startupObject(DCObjectType.selectTournament);
		
		layer.addObjectType(DCObjectType.selectTournament);

		DCObjectProvider.Instance.quitObject(DCObjectType.tournamentSimpleInfo);
	}
	
	public void selectTournamentEnd()
	{
		DCObjectProvider.Instance.quitObject(DCObjectType.background);
		layer.quitAllContents();
		layer.removeAllContents();
	}
	
	public void tournamentIntroStart()
	{
		
		DCObjectProvider.Instance.startupObject(DCObjectType.tournamentIntro);
		
		DCObjectProvider.Instance.quitObject(DCObjectType.background);
		DCObjectProvider.Instance.quitObject(DCObjectType.tournamentSimpleInfo);
		DCObjectProvider.Instance.startupObject(DCObjectType.bgControl, tournamentType);
		
		adMedManager.ShowInitializeAd();
	}
	
	public void tournamentIntroEnd()
	{
		DCObjectProvider.Instance.quitObject(DCObjectType.tournamentIntro);
	}
	
	/// <summary>
	/// Puts the tournament panel at anchor position 0 with the title shown, then opens either the
	/// practice panel or the tournament panel.
	/// </summary>
	public void tournamentInfoStart()
	{
		DCObjectProvider.Instance.quitObject(DCObjectType.background);
		DCObjectProvider.Instance.startupObject(DCObjectType.bgControl, tournamentType);
		(DCObjectProvider.Instance.getObject(DCObjectType.tournamentSimpleInfo) as TournamentSimpleInfoControl).selectAnchorPos(0);	
		(DCObjectProvider.Instance.getObject(DCObjectType.background) as BackgroundControl).hideTitle(false);
		
		// The chosen panel is also added to the layer so tournamentInfoEnd closes it.
		if(tournamentType != (int)GameTournament.practice)
		{
			layer.addObjectType(DCObjectType.tournamentInfo);
		}
		else
		{
			layer.addObjectType(DCObjectType.practiceInfo);
		}
		
		if(tournamentType != (int)GameTournament.practice)
		{
			DCObjectProvider.Instance.startupObject(DCObjectType.tournamentInfo);
		}
		else
		{
			DCObjectProvider.Instance.startupObject(DCObjectType.practiceInfo);
		}
		DCObjectProvider.Instance.startupObject(DCObjectType.tournamentSimpleInfo);
	}
	
	public void tournamentInfoEnd()
	{
		layer.quitAllContents();
		layer.removeAllContents();
	}
	
	/// <summary>
	/// Same panels as tournamentInfoStart, but with the simple info at anchor position 1 and the
	/// title hidden.
	/// </summary>
	public void roundInfoStart()
	{
		DCObjectProvider.Instance.startupObject(DCObjectType.bgControl, tournamentType);
		DCObjectProvider.Instance.quitObject(DCObjectType.background);
		(DCObjectProvider.Instance.getObject(DCObjectType.tournamentSimpleInfo) as TournamentSimpleInfoControl).selectAnchorPos(1);
		(DCObjectProvider.Instance.getObject(DCObjectType.background) as BackgroundControl).hideTitle(true);
		
		DCObjectProvider.Instance.startupObject(DCObjectType.roundInfo);
		DCObjectProvider.Instance.startupObject(DCObjectType.tournamentSimpleInfo);
		
		layer.addObjectType(DCObjectType.roundInfo);
	}
	
	public void roundInfoEnd()
	{
		layer.quitAllContents();
		layer.removeAllContents();
	}
	
	/// <summary>
	/// Starts the countdown and a hint or mission window, tweens the camera to the play position
	/// over one second, resets the per-round counters, and loads the magazine from the first
	/// equipped gun.
	/// </summary>
	public void startMsgStart()
	{
		DCObjectProvider.Instance.quitObject(DCObjectType.background);
		DCObjectProvider.Instance.quitObject(DCObjectType.tournamentSimpleInfo);
		
		DCObjectProvider.Instance.startupObject(DCObjectType.countAnim);
		if(tournamentType != (int)GameTournament.practice)
		{
			DCObjectProvider.Instance.startupObject(DCObjectType.hintWindow);
		}
		else
		{
			DCObjectProvider.Instance.startupObject(DCObjectType.missionWindow);
		}
		
		iTween.MoveTo(camObject, iTween.Hash("position", this.gamePlayPoint.position, "time", 1f, "easetype",iTween.EaseType.easeOutSine));

		userData.LastScore = 0;

		gameData.ComboCounter = 0;

		gameData.IsReloadTime=0;
		
		gameData.BullsEyeComobo=0;

		gameData.ScoreMultiply = 1;

		// getGunProperty returns null for an unknown ID, so currentEquip[0] must match a
		// gunProperty id.
		gameData.BulletNum =  getGunProperty(userData.currentEquip[0]).bulletLoaders;
		
		nextStep(DCGameStep.stagePlay);
	}
	
	public void startMsgEnd()
	{
		
	}
	
	public void stageIntro()
	{
		

	}
	
	/// <summary>
	/// The opponent score table is built before targets and aiming start.
	/// </summary>
	public void stagePlayStart()
	{
		adMedManager.ShowBanner();
		
		oppDataInit();
		
		DCObjectProvider.Instance.startupObject(DCObjectType.targetProvider);
		DCObjectProvider.Instance.startupObject(DCObjectType.aimSystem);
		DCObjectProvider.Instance.startupObject(DCObjectType.bgControl, tournamentType);
	}
	
	/// <summary>
	/// Hides the banner and quits the aim, main UI, 2x boost and bullet UI objects.
	/// </summary>
	public void stagePlayEnd()
	{
		adMedManager.HideBanner();
		
		DCObjectProvider.Instance.quitObject(DCObjectType.aimSystem);
		DCObjectProvider.Instance.quitObject(DCObjectType.mainUI);
		DCObjectProvider.Instance.quitObject(DCObjectType.boost2x);
		DCObjectProvider.Instance.quitObject(DCObjectType.bulletUI);
	}
	
	public void instantResultStart()
	{
		DCObjectProvider.Instance.startupObject(DCObjectType.instantRoundResult);
	}
	
	public void instantResultEnd()
	{
		DCObjectProvider.Instance.quitObject(DCObjectType.instantRoundResult);
	}
	
	/// <summary>
	/// Resets the camera, quits all active objects, reopens the background and the simple info
	/// panel, and registers the result screen with the layer.
	/// </summary>
	public void stageResultStart()
	{		
		camObject.transform.localPosition = Vector3.zero;
		camObject.transform.eulerAngles = Vector3.zero;
		
		DCObjectProvider.Instance.quitAllActivedObject();
		DCObjectProvider.Instance.startupObject(DCObjectType.background, true);
		DCObjectProvider.Instance.startupObject(DCObjectType.tournamentSimpleInfo, 1);
		
		layer.addObjectType(DCObjectType.gameResult);
		DCObjectProvider.Instance.startupObject(DCObjectType.gameResult);
	}
	
	/// <summary>
	/// Unlike stageResultStart, the screen is opened through UIMenuControl.popMenu instead of being
	/// added to the layer.
	/// </summary>
	public void stageEliminatedStart()
	{
		camObject.transform.localPosition = Vector3.zero;
		camObject.transform.eulerAngles = Vector3.zero;

		DCObjectProvider.Instance.quitAllActivedObject();
		DCObjectProvider.Instance.startupObject(DCObjectType.background, true);
		DCObjectProvider.Instance.startupObject(DCObjectType.tournamentSimpleInfo, 1);
		
		UIMenuControl.popMenu(DCObjectType.eliminated, null);
	}
	
	public void stagePracticeResultStart()
	{
		camObject.transform.localPosition = Vector3.zero;
		camObject.transform.eulerAngles = Vector3.zero;
		
		DCObjectProvider.Instance.quitAllActivedObject();
		DCObjectProvider.Instance.startupObject(DCObjectType.background, true);
		
		DCObjectProvider.Instance.startupObject(DCObjectType.tournamentSimpleInfo, 1);
		
		UIMenuControl.popMenu(DCObjectType.practiceResult, null);
	}
	
	public void stageResultEnd()
	{
		layer.quitAllContents();
		layer.removeAllContents();
	}
	
	public void stageEliminatedEnd()
	{
		layer.quitAllContents();
		layer.removeAllContents();
	}
	
	public void stagePracticeResultEnd()
	{
		layer.quitAllContents();
		layer.removeAllContents();
	}
	
	/// <summary>
	/// Applies the same unlock rule as selectTournamentStart before showing the season result.
	/// </summary>
	public void seasonResultStart()
	{
		if(tournamentType >= 0 && tournamentType <= 2)
		{
			if(userData.getCheckpointData(tournamentType).SeasonNum >= 2 && userData.getCheckpointData(tournamentType+1).isLocked)
			{
				userData.getCheckpointData(tournamentType+1).isLocked = false;
			}
		}
		
		DCObjectProvider.Instance.startupObject(DCObjectType.background, true);
		
		layer.addObjectType(DCObjectType.seasonResult);
		DCObjectProvider.Instance.startupObject(DCObjectType.seasonResult);
	}
	
	public void seasonResultEnd()
	{
		layer.quitAllContents();
		layer.removeAllContents();
	}
	
	/// <summary>
	/// Fills the table with roundParticipant[RoundsNum] - 1 opponents. In round 0, or when
	/// passOppList holds a different count, the first entries of oppList are used; otherwise last
	/// round's qualifiers return. Each is re-initialised and leveled to the current season and
	/// round. Example: 8 participants gives 7 opponents, so oppList needs at least 7 entries.
	/// </summary>
	public void oppDataInit()
	{
		if(gameData.oppScoreTable == null)
		{
			gameData.oppScoreTable = new List<OppData>();
		}
		
		gameData.oppScoreTable.Clear();
		
		CheckPointData cData = getCheckPointData();
		
		// One participant slot belongs to the player.
		int currentOppNum = rewardData.roundParticipant[cData.RoundsNum] - 1;
		
		if(cData.RoundsNum == 0 || currentOppNum != passOppList.Count)
		{
			for(int i=0; i<currentOppNum; i++)
			{
				oppList[i].init();
				oppList[i].leveling(cData.SeasonNum, cData.RoundsNum);
				gameData.oppScoreTable.Add(oppList[i]);
			}
		}
		else
		{
			Debug.Log("good!<-----------------------------");
			for(int i=0; i< passOppList.Count; i++)
			{
				passOppList[i].init();
				passOppList[i].leveling(cData.SeasonNum, cData.RoundsNum);
				gameData.oppScoreTable.Add(passOppList[i]);
			}
		}
	}
	
	/// <summary>
	/// Selection-sorts the player and all table opponents by score, highest first. On ties the
	/// earlier entry stays, so the player, added first, ranks above equal scores. Example: player
	/// 50, A 80, B 50 gives A, player, B. With the default splitHigRank, passOppList is rebuilt as
	/// well.
	/// </summary>
	public List<OppData> oppDataOrder(OppData meData, bool splitHigRank=true)
	{
		List<OppData> tempOppList = new List<OppData>();
		List<OppData> retOppList = new List<OppData>();

		//rank Order
		tempOppList.Add(meData);
		for(int i=0; i < gameData.oppScoreTable.Count; i++)
		{
			tempOppList.Add(gameData.oppScoreTable[i]);
		}
		
		while(true)
		{
			OppData largeOpp = tempOppList[0];
			int largeOppIndex = 0;
			for(int j=1; j < tempOppList.Count; j++)
			{
				if(largeOpp.score < tempOppList[j].score)
				{
					largeOpp = tempOppList[j];
					largeOppIndex = j;
				}
			}
			
			retOppList.Add(largeOpp);
			tempOppList.RemoveAt(largeOppIndex);
			
			if(tempOppList.Count <= 1)
			{
				retOppList.Add(tempOppList[0]);
				break;
			}
		}
		
		if(splitHigRank)
		{
			passOppList.Clear();
			CheckPointData cData = getCheckPointData();

			for(int i=0; i < retOppList.Count; i++)
			{
				// The player takes a rank slot but is not added. Example: a clear line of 3 and
				// the order A, player, B, C gives passOppList = A, B.
				if(i < rewardData.roundClearLine[cData.RoundsNum] && retOppList[i] != meData)
				{
					passOppList.Add(retOppList[i]);
				}
			}
		}
		
		return retOppList;
	}
	
	/// <summary>
	/// Adds the target's healthGain to life and sets both check reservations on the play model to
	/// 2. It then applies an item effect when the target is a grenade, 2x or speed loader item.
	/// </summary>
	public void targetDown(TargetControl tc)
	{
		TargetData td = tc.targetData;
		
		gameData.Life += td.healthGain;
		
		gameData.Timer = gameData.Timer;
		
		PlayModel playModel = DCObjectProvider.Instance.getObject(DCObjectType.playModel) as PlayModel;
		playModel.massiveDownCheckReservation = 2;
		playModel.ballCountCheckReservation = 2;
		
		if(tc.objectType == DCObjectType.item_genarade)
		{
			itemActive_genarade(tc.gameObject);
		}
		else if(tc.objectType == DCObjectType.item_x2)
		{
			itemActive_boost2x(tc.gameObject);
		}
		else if(tc.objectType == DCObjectType.item_speedLoader)
		{
			itemActive_speedLoader(tc.gameObject);
		}
	}
	
	/// <summary>
	/// The item effect is applied first; when obj is null, the particle effect and any message are
	/// skipped.
	/// </summary>
	public void itemActive_genarade(GameObject obj = null)
	{
		TargetProvider.Instance.allPrimaryTargetClear();
		
		if(obj == null)
		{
			return;
		}
		
		DCUtility.effectPop(DCObjectType.ptc_explosion, obj.transform.position, "explosion");
	}
	
	/// <summary>
	/// Each pickup adds one extra speed load to gameData.
	/// </summary>
	public void itemActive_speedLoader(GameObject obj = null)
	{
		gameData.AdditionalSpeedloadNum ++;
		
		if(obj == null)
		{
			return;
		}
		
		DCUtility.effectPop(DCObjectType.ptc_speedLoader, obj.transform.position, "speedloaderUp");
		
		//messageSpeedloader
		DCObjectProvider.Instance.startupObject(DCObjectType.messageSpeedloader);
	}
	
	public void itemActive_boost2x(GameObject obj = null)
	{
		DCObjectProvider.Instance.startupObject(DCObjectType.boost2x);
		
		if(obj == null)
		{
			return;
		}
		
		DCUtility.effectPop(DCObjectType.ptc_2x, obj.transform.position, "powerup");
		
		DCObjectProvider.Instance.startupObject(DCObjectType.messageBoost2x);
	}
	
	public void splashDamageToAnotherTarget(TargetControl source, float range, float damage)
	{
		TargetProvider tp = DCObjectProvider.Instance.getObject(DCObjectType.targetProvider) as TargetProvider;
		tp.splashDamage(source, range, damage);
	}
	
	/// <summary>
	/// Damage is attackDamage scaled by the range ratio taken at the player's LastScore, and the
	/// play model is then told to count a lost ball.
	/// </summary>
	public void targetAttackPlayer(TargetData td)
	{
		gameData.Life -= td.attackDamage*td.rangeDamage.getCurrentRatio(userData.LastScore);
		(DCObjectProvider.Instance.getObject(DCObjectType.playModel) as PlayModel).ballCountToLose();
	}
	
	public void cameraFix(){}
	public void cameraShake(){}
	public void pauseTarget()
	{
		pauseTarget(5f);
	}
	
	/// <summary>
	/// If a pause is already running with more time left than timeValue, it is kept. Otherwise the
	/// wait animation is replaced, all targets pause, IsPause becomes 1, and resumeTarget runs
	/// after timeValue. Example: 3 seconds left and a new 5-second pause restarts at 5; 7 seconds
	/// left ignores it.
	/// </summary>
	public void pauseTarget(float timeValue)
	{
		float remainTime = DCAnimation.getWaitAnimsRemainDuration(gameObject);
		
		if(remainTime > timeValue)
			return;
		
		DCAnimation.removeAnimation(gameObject);
		
		TargetProvider tp = DCObjectProvider.Instance.getObject(DCObjectType.targetProvider) as TargetProvider;
		
		tp.pauseAllTarget();
		DCUtility.soundPop(gameObject, "timeStop");
		gameData.IsPause = 1;
		DCAnimation.addWaitAnim(gameObject, timeValue, resumeTarget);
	}
	
	public void resumeTarget()
	{
		TargetProvider tp = DCObjectProvider.Instance.getObject(DCObjectType.targetProvider) as TargetProvider;
		gameData.IsPause = 0;
		
		DCUtility.soundPop(gameObject, "timeResume");
		tp.resumeAllTarget();
	}
	
	/// <summary>
	/// Same as resumeTarget but without the resume sound.
	/// </summary>
	public void resumeTargetNoSound()
	{
		TargetProvider tp = DCObjectProvider.Instance.getObject(DCObjectType.targetProvider) as TargetProvider;
		gameData.IsPause = 0;
		
		tp.resumeAllTarget();
	}
	
	/// <summary>
	/// In dynamic mode, every call rereads the file and replaces userData with the result.
	/// </summary>
	public UserData getUserData()
	{
		if(runMode == RunMode.staticRun) { return userData; }
		userData = DCFileManager.readFileBody("userData") as UserData;
		
		return userData; 
	}
	
	public void saveUserData()
	{
		if(runMode == RunMode.staticRun) { return; }
		DCFileManager.writeCacheFile("userData");
	}
	
	/// <summary>
	/// tournamentType must be a valid index into checkPoint.
	/// </summary>
	public CheckPointData getCheckPointData()
	{
		return userData.checkPoint[tournamentType];
	}
	
	/// <summary>
	/// Sets every checkpoint back to round 0 with RoundsScore restored from Score, clears
	/// LastScore, and saves.
	/// </summary>
	public void initAllRoundStage()
	{
		getUserData().LastScore = 0;
		foreach(CheckPointData cpd in getUserData().checkPoint)
		{
			cpd.RoundsNum = 0;
			cpd.RoundsScore = cpd.Score;
		}
		
		saveUserData();
	}
	
	public TournamentData getTournamentData()
	{
		return rewardData.tournamentData[tournamentType];
	}
	
	/// <summary>
	/// Linear search by ID; returns null when the array is missing or no ID matches.
	/// </summary>
	public ItemData getItemData(string itemID)
	{
		if(itemData == null)
		{
			return null;
		}
		
		for(int i = 0; i < itemData.Length; i++)
		{
			if(itemData[i].ID == itemID)
			{
				return itemData[i];
			}
		}
		
		return null;
	}
	
	public bool itemIsPurchaseAvailable(string id)
	{
		ItemData iData = getItemData(id);
		
		if(iData == null)
		{
			return false;
		}
		
		return itemIsPurchaseAvailable(iData);
	}
	
	/// <summary>
	/// Bucks and coin items compare the balance against the possibly discounted cost; cash items
	/// always pass, and any other cost type fails.
	/// </summary>
	public bool itemIsPurchaseAvailable(ItemData id)
	{
		switch(id.itemCost.costType)
		{
		case DCCostType.bucks:
			if(userData.BucksNum >= getItemCost(id))
			{
				return true;
			}
			break;
			
		case DCCostType.coin:
			if(userData.CoinNum >= getItemCost(id))
			{
				return true;
			}
			break;
			
		case DCCostType.cash:
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Items flagged for sale cost 30% less while the sale is on. Example: cost 100 becomes 70.
	/// </summary>
	public float getItemCost(ItemData id)
	{
		if(isSale() && id.isSale)
		{
			return id.itemCost.Cost * 0.7f;
		}
		
		return id.itemCost.Cost;
	}
	
	/// <summary>
	/// Deducts the floored cost after the availability check. Example: a sale cost of 10.5 deducts
	/// 10. Cash items deduct nothing here.
	/// </summary>
	public bool consumeCostOfItem(ItemData id)
	{
		if(!itemIsPurchaseAvailable(id))
		{
			return false;
		}
		
		switch(id.itemCost.costType)
		{
		case DCCostType.bucks:
			userData.BucksNum -= Mathf.FloorToInt(GameControl.Instance.getItemCost(id));
			break;
		case DCCostType.coin:
			userData.CoinNum -= Mathf.FloorToInt(GameControl.Instance.getItemCost(id));
			break;
		case DCCostType.cash:
			break;
		}
		
		return true;
	}
	
	public GunProperty getGunProperty(string gunID)
	{
		if(gunProperty == null)
		{
			return null;
		}
		
		for(int i = 0; i < gunProperty.Length; i ++)
		{
			if(gunProperty[i].id == gunID)
			{
				return gunProperty[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// The retry count picks the cost entry, clamped to the last entry. Example: 3 entries and 5
	/// retries use index 2.
	/// </summary>
	public DCCost getSeasonRetryCost(int tournamentNum)
	{
		int costIndex = userData.checkPoint[tournamentNum].RetrySeasonCount;
		
		if(costIndex >= retrySeasonCost.Length)
		{
			costIndex = retrySeasonCost.Length - 1;
		}
		
		return retrySeasonCost[costIndex];
	}
	
	/// <summary>
	/// Maps a display label to a localization key; any other label leaves the language unchanged.
	/// </summary>
	public void languageSetup(string lanKey)
	{
		switch(lanKey)
		{
		case "한국어":
			Localization.instance.currentLanguage = "korean";
			break;
		case "English":
			Localization.instance.currentLanguage = "english";
			break;
		}
	}
	
	/// <summary>
	/// Stays false until dailyServerCheck gets a valid time and saleCheck sets it.
	/// </summary>
	private bool checkSale = false;
	public bool isSale()
	{
		return checkSale;
	}
	
	/// <summary>
	/// Fetches text from a time server and parses it into currentTime. On a download error or text
	/// that is not a date, the sale stays off and the daily reward is not evaluated. Either way it
	/// ends by starting the current step.
	/// </summary>
	private IEnumerator dailyServerCheck()
	{
		WWW www = new WWW( "http://dateserver.example/game/date.php" );

		yield return www; 
		
		if ( !string.IsNullOrEmpty( www.error ) ) 
		{
			Debug.Log( "Error downloading: " + www.error );
			checkSale = false;
		}
		else if ( !System.DateTime.TryParse( www.text, out currentTime ) ) 
		{
			Debug.Log( "Not a date: " + www.text );
			checkSale = false;
		}
		else 
		{
			saleCheck();
			dailyBuckReward();
		}
		nextStep(gameStep);
	}
	
	private System.TimeSpan CurrentDT;
	private System.DateTime BasicDT;
	/// <summary>
	/// Filled only by a successful parse in dailyServerCheck; BasicDT and CurrentDT are scratch
	/// values for the comparisons below.
	/// </summary>
	private System.DateTime currentTime;

	/// <summary>
	/// The sale is on while currentTime is still before the fixed cutoff, which is when the
	/// difference has positive seconds.
	/// </summary>
	private void saleCheck()
	{
		BasicDT = System.Convert.ToDateTime("11/01/2014");
		CurrentDT = BasicDT - currentTime;
		
		if(CurrentDT.TotalSeconds > 0)
		{
		 	checkSale = true;
		}
		else
		{
			checkSale = false;
		}
	}
	
	/// <summary>
	/// isEventGame is read through eventGameisActive and isEventWindow by titleIntroStart; both
	/// stay false unless dailyBuckReward sets them.
	/// </summary>
	bool isEventGame = false;
	bool isEventWindow = false;
	
	/// <summary>
	/// With no stored reward date, the event is offered. Otherwise the stored date minus the server
	/// time must be under -1 day. Example: a date two days back gives -2 and offers it; exactly one
	/// day back gives -1 and does not.
	/// </summary>
	private void dailyBuckReward()
	{
		if(string.IsNullOrEmpty(userData.StringDailyReward))
		{
			isEventWindow = true;
			isEventGame = true;
		}
		else
		{
			BasicDT = System.Convert.ToDateTime(userData.StringDailyReward);
			CurrentDT = BasicDT - currentTime;
			Debug.Log("TotalSeconds = " + CurrentDT.TotalDays);
			
			if(CurrentDT.TotalDays < -1)
			{
				isEventWindow = true;
				isEventGame = true;
			}
		}
	}
	
	public void ClearDailyReward()
	{
		isEventGame = false;
		// Stores the server date as month/day/year text, the form dailyBuckReward parses back.
		// Five bucks are added and the data is saved; the event window stays open until
		// CloseEventWindow.
		userData.StringDailyReward = string.Format ("{0:MM/dd/yyyy}", currentTime);
		userData.BucksNum += 5;
		saveUserData();
	}
	
	public void CloseEventWindow()
	{
		isEventWindow = false;
	}
	
	/// <summary>
	/// Tournament numbers (tournamentType) that change how a round plays.
	/// </summary>
	public class Tournament
	{
		// targets stand on moving stands (GunNDoll)
		public const int moveTargetNormal = 1;
		// the daily event game: each bull's-eye counts toward the mission
		public const int dailyMissionEasy = 4;
	}
}
