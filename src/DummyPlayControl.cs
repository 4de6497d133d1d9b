/*
 * Minimal play controller: button handlers change score, coins and life, and a win or a loss moves
 * the game to the instant-result step, with the time-scale animator started first on a win.
 */
using UnityEngine;

public class DummyPlayControl : PlayModel
{
	public override void OnGameWin ()
	{
		Debug.Log("win " + ud.LastStage);
		DCObjectProvider.Instance.startupObject(DCObjectType.timeScaleAnimator);
		gc.nextStep(DCGameStep.instantResult);
	}

	public override void OnGameLose ()
	{
		Debug.Log("lose " + ud.LastStage);
		gc.nextStep(DCGameStep.instantResult);
	}
	
	public void buttonAct_target(){
		ud.LastScore += 10;
		gd.Life += 0.1f;
	}
	public void buttonAct_targetAttack(){
		gd.Life -= 0.2f;
	}
	public void buttonAct_coinTarget(){
		ud.LastScore += 10;
		gd.Life += 0.1f;
		ud.CoinNum += 10;
	}
	public void buttonAct_bomb(){
		gd.Life -= 0.2f;
	}
}
