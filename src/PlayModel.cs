/*
 * Base play controller. startup caches GameControl with its gameData and userData, sets the state
 * to play and calls OnGameStart. Each Update then checks life for a loss and counts down
 * frame-based reservations. Subclasses override the start, win and lose hooks.
 */
using UnityEngine;

public class PlayModel : DCAnimSimpleObject
{
	public enum PlayState{
		wait = 0,
		play,
		stop
	}
	protected GameData gd;
	protected GameControl gc;
	protected UserData ud;
	public int ballCountCheckReservation ;
	public int oldRemainBirdCount ;
	public int massiveDownCheckReservation;
	public PlayState playState;
	
	public virtual void OnGameStart(){}
	public virtual void OnGameWin(){}
	public virtual void OnGameLose(){}
	
	public virtual void updatePlay(){
		if(playState != PlayState.play) return;
		if(gd.IsPause == 0)
			gd.Life -= 0f * Time.smoothDeltaTime;
		// Switching to wait after OnGameLose stops updatePlay, so the loss is reported only once.
		if(gd.Life <= 0){
			gd.Life = 0;
			OnGameLose();
			playState = PlayState.wait;
		}
	}
	
	public virtual void ballCountToLose()
	{
		
	}
	
	public void checkMassiveDown(){
		
	}
	
	void Update(){
		updatePlay();
		// A reservation set to N runs its check on the Nth following Update; 0 means nothing is
		// pending.
		if(ballCountCheckReservation > 0)
		{
			ballCountCheckReservation--;
			if(ballCountCheckReservation <= 0)
			{
				ballCountToLose();
			}
		}
		if(massiveDownCheckReservation > 0) {
			massiveDownCheckReservation --;
			if(massiveDownCheckReservation <= 0) checkMassiveDown();
		}
	}
	
	public override void startup(){
		oldRemainBirdCount = 0;
		gc = GameControl.Instance;
		gd = gc.gameData;
		ud = gc.userData;
		ballCountCheckReservation = 0;
		playState = PlayState.play;
		OnGameStart();
		base.startup();
	}
}
