/*
 * Intro screen for the selected tournament: startup shows its name, season number and sprite, and
 * plays a background camera animation on the aim system chosen by tournament type. The next button
 * is accepted only after a 0.1 second wait. Next shows the loading screen; when that signals
 * OnActionImpact, the camera is reset, loading closed, the game moves to tournament info and this
 * screen quits.
 */
using UnityEngine;

public class TournamentIntroControl : DCAnimSimpleObject{

	public GameObject seasonData;
	public string[] tournamentSpriteName;
	public UISprite tournamentSprite;
	public UILabel tournamentNameLabel;
	public UILabel seasonNumLabel;
	
	bool waitFlag;
	public override void startup () {
		DCObject obj = DCObjectProvider.Instance.getObject(DCObjectType.aimSystem);

		TournamentData data = GameControl.Instance.getTournamentData();
		tournamentNameLabel.text = Localization.Get(data.name);
		seasonNumLabel.text = GameControl.Instance.userData.getCheckpointData(GameControl.Instance.tournamentType).SeasonNum.ToString();
		// tournamentType indexes the sprite name array, so it needs an entry for each tournament
		// type.
		tournamentSprite.spriteName = tournamentSpriteName[GameControl.Instance.tournamentType];
		tournamentSprite.MakePixelPerfect();
		
		// Pontocky hides the season block while the factory and gun room types show it; any other
		// value plays no animation and leaves seasonData as it was.
		switch( GameControl.Instance.tournamentType ){
		case (int)CheckpointOffset.MachineFactory:
			seasonData.SetActive( true );
			obj.animation.Play("bg-cam-factory1-pop");
			break;
		
		case (int)CheckpointOffset.GunNDoll:
			seasonData.SetActive( true );
			obj.animation.Play("bg-cam-gunRoom-pop");
			break;
			
		case (int)CheckpointOffset.SecondFactory:
			seasonData.SetActive( true );
			obj.animation.Play("bg-cam-factory2-pop");
			break;
		
		case (int)CheckpointOffset.ThirdFactory:
			seasonData.SetActive( true );
			obj.animation.Play("bg-cam-factory3-pop");
			break;
			
		case (int)CheckpointOffset.Pontocky:
			seasonData.SetActive( false );
			obj.animation.Play("bg-cam-field4-pop");
			break;
		}
		
		DCAnimation.removeAnimation( base.gameObject.gameObject );
		DCAnimation.addWaitAnim( base.gameObject, 0.1f, waitOver ); // 少し待つ
		
		base.startup ();
	}
	
	public void waitOver(){
		waitFlag = true;
	}
	
	public void buttonAct_next(){
		
		if( waitFlag == false ){
			return;
		}
		// Clearing the flag stops a second press from subscribing nextStep twice.
		waitFlag = false;
		DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		loadingObj.OnActionImpact += nextStep;
		DCObjectProvider.Instance.startupObject(DCObjectType.loading);
	}
	
	public void nextStep(){
		DCObject obj = DCObjectProvider.Instance.getObject(DCObjectType.aimSystem);
		obj.animation.Play("bg-cam-fix");
		// aim終わり

		DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		loadingObj.OnActionImpact -= nextStep;
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);

		GameControl.Instance.nextStep( DCGameStep.tournamentInfo );
		quit();
	}
}
