/*
 * Countdown panel that plays a ready sound on start and a go sound at its impact point.
 */
using UnityEngine;

public class CountAnimControl : DCAnimSimpleObject {

	public override void startup ()
	{
		base.startup ();
		DCUtility.soundPop(gameObject, "ready");
	}

	public override void actionImpactAction ()
	{
		base.actionImpactAction ();
		DCUtility.soundPop(gameObject, "go");
	}

	public override void actionEndAction ()
	{
		// When the countdown ends it starts the play model, aiming and the bullet UI, then the
		// main UI, or the mission window in practice, before the base end handling runs.
		DCObjectProvider.Instance.startupObject(DCObjectType.playModel);
		
		AimSystem aima = DCObjectProvider.Instance.getObject(DCObjectType.aimSystem) as AimSystem;
		aima.startAim();
		DCObjectProvider.Instance.startupObject(DCObjectType.bulletUI);
		
		if(GameControl.Instance.tournamentType != (int)GameTournament.practice){
			DCObjectProvider.Instance.startupObject(DCObjectType.mainUI);
		} else {
			DCObjectProvider.Instance.startupObject(DCObjectType.missionWindow);
		}		
		
		base.actionEndAction ();
	}

}
