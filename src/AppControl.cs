/*
 * Runs the app's persistent top-level controller. It keeps one instance across scene loads, sets a
 * 60 fps target, measures the real frame rate once a second and sizes the top banner from the
 * screen's aspect ratio before starting GameControl. It also maps the escape key (the back key) to
 * an action for the current screen. That action is chosen first from stateFlag and then from
 * GameControl's gameStep. Several back actions open the loading object and attach a handler that
 * runs when loading fires OnActionImpact; the handler detaches itself, closes loading, moves to
 * another game step and closes the screen being left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;


public class AppControl : DCObject {
 	private int frameCount;
	public float fps = 60f;
	public GameObject exitGameWindow;
	public UILabel lbl;
	public float secondPerFrame;
	public float topBannerSize;
	public GameControl gameControl;
	public UIRoot uiroot;
	public string stateFlag;
	
	//Singleton//////////////////////////////////////////////////////
	private static AppControl instance;
	
	/// <summary>
	/// If no instance is registered, a new GameObject is created with this component. AddComponent
	/// runs Awake at once, which registers the new component, and the same reference is then
	/// assigned again here.
	/// </summary>
	public static AppControl Instance
	{
	    get
	    {
	        //検索してなければ生成
	        if (instance == null)
	        {
				Debug.LogWarning("No singleton exists! Creating new one.");
				var go = new GameObject("AppControl");
				instance = go.AddComponent<AppControl>();
	        }
	        return instance;
	    }
	}
	
	void Awake()
	{
		// The first instance to wake wins and survives scene loads. A later duplicate destroys
		// only its AppControl component, not its GameObject.
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(instance != this)
		{
			Debug.LogWarning("A singleton already exists! Destroying new one.");
			Destroy(this);
		}
		
		// ECFの場合、明確なstaticシリアライザの使用を有効にする必要がある。これにより、より速い起動になる。
		System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
	}
	
	// Use this for initialization
	void Start () {
		
		Application.targetFrameRate = 60;
		
		StartCoroutine(framePulse());
		
		//////TOP BANNER
		if((float)Screen.width / (float)Screen.height < 0.625){
			//どうしてもバナー高支度が一定になる現象を修正するトライ
			topBannerSize = Screen.height * 800f / Screen.width * 0.1f;
		}
		else{
			topBannerSize = 128;
		}
		
		// Runs after topBannerSize is set, so anything GameControl starts can read the banner
		// size.
		startup();
	}
	
	void Update () {
		// The checks run in priority order: the statistic screen first, then any other non-empty
		// stateFlag, then the current game step.
		if(Input.GetKeyDown("escape"))
		{
			Debug.Log( "escape : " + GameControl.Instance.gameStep );
			Debug.Log( "escape Flag : " + stateFlag );
			switch( stateFlag ){
			case "statistic":
				DCObjectProvider.Instance.startupObject(DCObjectType.background,false);
				DCObjectProvider.Instance.startupObject(DCObjectType.titleMenu);			
				DCObjectProvider.Instance.quitObject(DCObjectType.gameStat);
				return;
			}
			if( !string.IsNullOrEmpty(stateFlag) ){
				// Quits the current top layer, removes it, then starts the layer that is now on
				// top, which steps back one layer.
				GameControl.Instance.layer.quitTopLayer();
				GameControl.Instance.layer.removeTopLayer();
				GameControl.Instance.layer.startTopLayer();
				return;
			}
			switch( GameControl.Instance.gameStep ){
			case DCGameStep.titleIntro:
				DCObjectProvider.Instance.startupObject(DCObjectType.exitMenu);
				break;
			case DCGameStep.stageStartMsg:
				break;
			case DCGameStep.selectTournament:
				DCObject obj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
				// Removing the handler before adding it keeps one subscription even if escape is
				// pressed again before loading fires.
				obj.OnActionImpact -= new DCHandler.Handler( selectTournamentQuit );
				obj.OnActionImpact += new DCHandler.Handler( selectTournamentQuit );
				DCObjectProvider.Instance.startupObject(DCObjectType.loading);
				break;
			case DCGameStep.tournamentIntro:
				////no back
				break;
			case DCGameStep.tournamentInfo:
				obj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
				obj.OnActionImpact -= new DCHandler.Handler( tournamentInfoQuit );
				obj.OnActionImpact += new DCHandler.Handler( tournamentInfoQuit );
				DCObjectProvider.Instance.startupObject(DCObjectType.loading);
				break;
			case DCGameStep.roundInfo:
				// Shows an exit confirmation popup with id "exit" as a child of the round info
				// screen. The stageResult case does the same on the game result screen.
				DCObjectProvider.Instance.startupObjectToChild(DCObjectType.infoMiniPopup,new Dictionary<string,string>{{"id","exit"},{"message",Localization.Get("switchMsg5")}},DCObjectProvider.Instance.getObject(DCObjectType.roundInfo));
				break;
			case DCGameStep.stagePlay:
				DCObjectProvider.Instance.startupObject(DCObjectType.pauseMenu);
				break;
			case DCGameStep.instantResult:
				////no back
				break;
			case DCGameStep.stageResult:
				DCObjectProvider.Instance.startupObjectToChild(DCObjectType.infoMiniPopup,new Dictionary<string,string>{{"id","exit"},{"message",Localization.Get("switchMsg5")}},DCObjectProvider.Instance.getObject(DCObjectType.gameResult));
				break;
			case DCGameStep.practiceResult:
				////no back
				break;
			case DCGameStep.eliminated:
				obj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
				obj.OnActionImpact -= new DCHandler.Handler( eliminatedQuit );
				obj.OnActionImpact += new DCHandler.Handler( eliminatedQuit );
				DCObjectProvider.Instance.startupObject(DCObjectType.loading);
				break;
			case DCGameStep.seasonResult:
				obj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
				obj.OnActionImpact -= new DCHandler.Handler( seasonResultQuit );
				obj.OnActionImpact += new DCHandler.Handler( seasonResultQuit );
				DCObjectProvider.Instance.startupObject(DCObjectType.loading);
				break;
				
			}
		}
		// Counts every Update; framePulse reads this count and resets it.
		this.frameCount++;
	}
	/// <summary>
	/// Each quit handler first detaches itself from loading, so later uses of the loading object do
	/// not run it again.
	/// </summary>
	void seasonResultQuit(){
		DCObject obj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		obj.OnActionImpact -= new DCHandler.Handler( seasonResultQuit );
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		GameControl.Instance.nextStep(DCGameStep.titleIntro);
		DCObjectProvider.Instance.quitObject(DCObjectType.seasonResult);
	}
	void selectTournamentQuit(){
		DCObject obj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		obj.OnActionImpact -= new DCHandler.Handler( selectTournamentQuit );
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		GameControl.Instance.nextStep(DCGameStep.titleIntro);
		DCObjectProvider.Instance.quitObject(DCObjectType.selectTournament);
	}
	void tournamentInfoQuit(){
		DCObject obj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		obj.OnActionImpact -= new DCHandler.Handler( tournamentInfoQuit );
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		// Backing out of tournament info returns to tournament selection, not the title. The
		// screen is closed through quitForced.
		GameControl.Instance.nextStep(DCGameStep.selectTournament);
		TournamentInfoControl tic = DCObjectProvider.Instance.getObject(DCObjectType.tournamentInfo) as TournamentInfoControl;
		tic.quitForced();
	}
	void eliminatedQuit(){
		DCObject obj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		obj.OnActionImpact -= new DCHandler.Handler( eliminatedQuit );
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		GameControl.Instance.nextStep(DCGameStep.titleIntro);
		DCObjectProvider.Instance.quitObject(DCObjectType.eliminated);
	}
	
	public override void startup ()
	{
		// Restores normal time before GameControl starts.
		Time.timeScale = 1;
		gameControl.startup();
	}
	
	
	/////////////////////////////////////////////////////////////
	
	IEnumerator framePulse(){
		// Each pass counts the Updates within a one-second wait. For example, 60 frames over 1.0 s
		// gives fps 60 and secondPerFrame ≈ 0.0167.
		while (true) {
			frameCount = 0;
			float oldTime = Time.time;
			yield return new WaitForSeconds(1f);
			fps = this.frameCount;
			secondPerFrame = ( Time.time - oldTime ) / this.frameCount;
			if(lbl != null){
				lbl.text = fps + " fps";
			}
		}
	}

    /// <summary>
    /// The interstitial and pop-banner callbacks below only write to the log.
    /// </summary>
    public void HandleReceivedInterstitial(string platform)
    {
        Debug.Log("Received Interstitial Ad : " + platform);
    }

    public void HandleFailedToReceiveInterstitial()
    {
	    Debug.Log("Failed Interstitial Ad");
    }

    public void HandleDismissedInterstitial()
    {
        Debug.Log("Closed Interstitial Ad");
    }

    public void HandleReceivedPopBanner()
    {
        Debug.Log("Received PopBanner");
    }

    public void HandleFailedToReceivePopBanner()
    {
	    Debug.Log("Failed PopBanner");
    }

    public void HandleDismissedPopBanner()
    {
        Debug.Log("Closed PopBanner");
    }
}
