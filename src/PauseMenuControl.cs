/*
 * Pause menu: startup freezes game time with Time.timeScale 0, and quit restores it to 1. Exiting
 * opens a yes/no switch dialog as a child, and its answer comes back through message to
 * swtichControl. On yes, a loading screen starts, and when it raises OnActionImpact a one-shot
 * handler closes it and moves to the practice result or eliminated step, depending on tournament
 * type.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseMenuControl : DCAnimSimpleObject
{

	public override void startup()
	{
		base.startup();
		Time.timeScale = 0.0f;
	}

	public override void quit()
	{
		base.quit();
		Time.timeScale = 1.0f;
	}

	public void buttonAct_resume()
	{
		quit();
	}

	public void buttonAct_exitGame()
	{
		DCObjectProvider.Instance.startupObjectToChild(DCObjectType.switchControl,
		                               new Dictionary<string, string>(){{"id","exitGame"}, {"message", Localization.Get("switchMsg1")}}, this);
	}
	
	public void swtichControl(string id, string msg)
	{
			
		if(id != "exitGame")
			return;

		if(msg == "yes")
		{
			if(GameControl.Instance.tournamentType == (int)GameTournament.practice)
			{
				
				DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
				loadingObj.OnActionImpact += nextPracticeResult;
				DCObjectProvider.Instance.startupObject(DCObjectType.loading);
				// Time is restored while this menu is still open, so time-scaled animation runs
				// during loading.
				Time.timeScale = 1.0f;
			}
			else
			{
				DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
				loadingObj.OnActionImpact += nextEliminated;
				DCObjectProvider.Instance.startupObject(DCObjectType.loading);
				Time.timeScale = 1.0f;
			}
		}
	}
	
	public void nextPracticeResult()
	{
		DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		// The handler unsubscribes itself, so a later impact on the same loading object does not
		// call it again.
		loadingObj.OnActionImpact -= nextPracticeResult;
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		
		GameControl.Instance.nextStep(DCGameStep.practiceResult);
		quit();
	}
	
	public void nextEliminated()
	{
		DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		loadingObj.OnActionImpact -= nextEliminated;
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		
		GameControl.Instance.nextStep(DCGameStep.eliminated);
		quit();
	}
	
	public override void message(DCMsgType msg, object arg)
	{
		switch(msg)
		{
		case DCMsgType.switchMessage:
		{
			// arg must be a string dictionary that holds both "id" and "msg".
			Dictionary<string, string> msgArg = arg as Dictionary<string, string>;
			swtichControl(msgArg["id"], msgArg["msg"]);
		}
			break;
		}
	}
}
