/*
 * Drives the tournament-selection screen. On startup it resets round data through GameControl,
 * then for each checkpoint shows either its season progress or a completed marker, and greys out
 * locked tournaments and an inactive event game. Tournament buttons store the chosen type in
 * GameControl.Instance.tournamentType and call buttonAct_next, which hooks nextStep to the loading
 * object's OnActionImpact before starting it. nextStep unhooks itself, closes loading, moves to
 * the tournament intro and quits this screen. The back button follows the same pattern through
 * preStep toward the title intro.
 */
using UnityEngine;

public class SelectTournamentControl : DCAnimSimpleObject
{    
	public UILabel[] seasonNumLabel;
	public GameObject[] completeObject;
	
	public GameObject[] lockObject;
	public UISprite[] tournamnetMark;
	public UISprite[] stillSprite;
	
	public GameObject adButtonObj;
	
	public UISprite eventGameMark;
	public UISprite eventGameStill;
	public GameObject eventGameLock;
	
	/// <summary>
	/// Cleared in startup and set by the first accepted tournament button, so later taps are
	/// ignored while loading runs.
	/// </summary>
	private bool isNextButtonPress = false;
	
	public void buttonAct_ad()
	{
		Application.OpenURL("market://details?id=kr.co.lanvomex.sleighchamp");
	}
	
	public override void startup()
	{
		// Reset on every startup so the buttons accept a tap again each time the screen opens.
		isNextButtonPress = false;

		GameControl.Instance.initAllRoundStage();
		
		display();
		
		base.startup();
		
		DCUtility.soundPop(gameObject, "steelChain");
		
		adButtonObj.SetActive(true);
	}
	
	private void display()
	{
		UserData ud = GameControl.Instance.userData;
		for(int i = 0; i < seasonNumLabel.Length ;i++)
		{
			// A SeasonNum of 100 or more counts as complete, which hides the label and shows the
			// completed marker. For example, 37 on an unlocked checkpoint shows "SEASON 37/100"
			// with the number in the tag colour.
			if(ud.getCheckpointData(i).SeasonNum >= 100)
			{
				seasonNumLabel[i].gameObject.SetActive(false);
				completeObject[i].SetActive(true);
			}
			else
			{
				completeObject[i].SetActive(false);
				seasonNumLabel[i].gameObject.SetActive(true);
				
				seasonNumLabel[i].text = 
					ud.getCheckpointData(i).isLocked ?
					"[ff3300]LOCKED[-]"
					:
					string.Format("SEASON [ffee55]{0}[-]/100", ud.getCheckpointData(i).SeasonNum);
			}
		}
		
		// Index i of lockObject, tournamnetMark and stillSprite belongs to checkpoint i+1, so
		// checkpoint 0 gets no lock overlay in this loop. Locked entries are tinted half grey at
		// full alpha.
		for(int i = 0;i < lockObject.Length; i++)
		{
			if(ud.getCheckpointData(i+1).isLocked)
			{
				lockObject[i].SetActive(true);
				tournamnetMark[i].color = new Color(0.5f, 0.5f, 0.5f, 1);
				stillSprite[i].color = new Color(0.5f, 0.5f, 0.5f, 1);
			}
			else
			{
				lockObject[i].SetActive(false);
				tournamnetMark[i].color = Color.white;
				stillSprite[i].color = Color.white;
			}
		}
		
		// The event game gets the same grey-out as a locked tournament, but it is driven by
		// eventGameisActive instead of checkpoint data.
		if(GameControl.Instance.eventGameisActive())
		{
			eventGameLock.SetActive(false);
			eventGameMark.color = Color.white;
			eventGameStill.color = Color.white;
		}
		else
		{
			eventGameLock.SetActive(true);
			eventGameMark.color = new Color(0.5f, 0.5f, 0.5f, 1);
			eventGameStill.color = new Color(0.5f, 0.5f, 0.5f, 1);
		}
	}
	
	public void buttonAct_prev()
	{
		DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		// The handler is attached before the loading object starts, so its impact callback reaches
		// preStep.
		loadingObj.OnActionImpact += preStep;
		
		DCObjectProvider.Instance.startupObject(DCObjectType.loading);
	}
	
	public void preStep()
	{
		DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		// Unhooking first stops preStep from firing again on a later load, because the same
		// loading object also serves buttonAct_next.
		loadingObj.OnActionImpact -= preStep;
						
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		GameControl.Instance.nextStep(DCGameStep.titleIntro);
		
		quit();
		
	}

	public void buttonAct_t0() {
		
		if(isNextButtonPress)
			return;
		
		// Practice is reachable only while the event game is active. The flag stays unset when it
		// is not, so other buttons still respond.
		if(!GameControl.Instance.eventGameisActive())
			return;
		
		isNextButtonPress = true;
		GameControl.Instance.tournamentType = (int)GameTournament.practice;
		buttonAct_next();
	}
	
	public void buttonAct_t1() {
		if(isNextButtonPress)
			return;
		
		isNextButtonPress = true;
		// MachineFactory has no lock check here and can always be chosen.
		GameControl.Instance.tournamentType = (int)CheckpointOffset.MachineFactory;
		buttonAct_next();
	}
	public void buttonAct_t2() {

		// A locked checkpoint shows a tip box with a localized hint and returns before the
		// isNextButtonPress check, so the hint still appears after another tournament was chosen.
		if(GameControl.Instance.userData.getCheckpointData((int)CheckpointOffset.GunNDoll).isLocked) {
			
			var dic = new System.Collections.Generic.Dictionary<string, string>();
			dic.Add("message", Localization.Get("prevUnlock1"));
			dic.Add("info", "yes");
			DCObjectProvider.Instance.startupObject(DCObjectType.tipBox, dic);
			return;
		}			
		
		
		if(isNextButtonPress)
			return;

		isNextButtonPress = true;
		
		GameControl.Instance.tournamentType = (int)CheckpointOffset.GunNDoll;
		buttonAct_next();
	}
	
	public void buttonAct_t3() {

		if(GameControl.Instance.userData.getCheckpointData((int)CheckpointOffset.SecondFactory).isLocked) {
			
			var dic = new System.Collections.Generic.Dictionary<string, string>();
			dic.Add("message",Localization.Get("prevUnlock2"));
			dic.Add("info", "yes");
			DCObjectProvider.Instance.startupObject(DCObjectType.tipBox, dic);
			return;
		}
		
		
				if(isNextButtonPress)
			return;
		
		isNextButtonPress = true;
		GameControl.Instance.tournamentType = (int)CheckpointOffset.SecondFactory;
		buttonAct_next();
	}
	public void buttonAct_t4() {
		if(GameControl.Instance.userData.getCheckpointData((int)CheckpointOffset.ThirdFactory).isLocked) {
		
			var dic = new System.Collections.Generic.Dictionary<string, string>();
			dic.Add("message",Localization.Get("prevUnlock3"));
			dic.Add("info", "yes");
			DCObjectProvider.Instance.startupObject(DCObjectType.tipBox, dic);
				
			return;
		}
		
		
		
		if(isNextButtonPress)
			return;
		
		isNextButtonPress = true;
		GameControl.Instance.tournamentType = (int)CheckpointOffset.ThirdFactory;
		buttonAct_next();
	}
	
	public void buttonAct_next()
	{
		DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		// isNextButtonPress keeps the tournament buttons from hooking nextStep more than once per
		// visit.
		loadingObj.OnActionImpact += nextStep;
		
		DCObjectProvider.Instance.startupObject(DCObjectType.loading);
	}
	
	/// <summary>
	/// Runs when the loading object reports its impact. By then tournamentType has already been set
	/// by the button that was pressed.
	/// </summary>
	public void nextStep() {
		DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		loadingObj.OnActionImpact -= nextStep;
		
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		GameControl.Instance.nextStep(DCGameStep.tournamentIntro);
		
		quit();
	}
	
	// restart buttons
	public void button_restart0() {
		// Each restart button opens the revive menu with its checkpoint offset as the argument.
		// Unlike the tournament buttons, they check neither lock state nor isNextButtonPress.
		UIMenuControl.popMenu(DCObjectType.reviveMenu, (int)CheckpointOffset.MachineFactory);
	}
	public void button_restart1() {
		UIMenuControl.popMenu(DCObjectType.reviveMenu, (int)CheckpointOffset.GunNDoll);
	}
	public void button_restart2() {
		UIMenuControl.popMenu(DCObjectType.reviveMenu, (int)CheckpointOffset.SecondFactory);
	}
	public void button_restart3() {
		UIMenuControl.popMenu(DCObjectType.reviveMenu, (int)CheckpointOffset.ThirdFactory);
	}
}
