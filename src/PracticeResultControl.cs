using UnityEngine;

/// <summary>
/// The practice (event game) score and bull's-eyes after leaving it from the pause menu. Close goes
/// straight to the title; the title step clears the layer this was popped in.
/// </summary>
public class PracticeResultControl : DCAnimSimpleObject
{
	public UILabel scoreLabel;
	public UILabel missionLabel;
	
	public override void startup()
	{
		scoreLabel.text = GameControl.Instance.userData.LastScore.ToString();
		missionLabel.text = string.Format("{0}/{1}", GameControl.Instance.gameData.CurrentMissionNum, 10);
		base.startup();
	}
	
	public void buttonAct_close()
	{
		GameControl.Instance.nextStep(DCGameStep.titleIntro);
		quit();
	}
}
