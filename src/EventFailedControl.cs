/*
 * Failure screen that hides the banner ad on startup and returns to the title intro when closed.
 */
using UnityEngine;

public class EventFailedControl : DCAnimSimpleObject {

	public override void startup ()
	{
		base.startup ();
		GameControl.Instance.adMedManager.HideBanner();
	}

	public void buttonAct_close(){
		GameControl.Instance.nextStep(DCGameStep.titleIntro);
		quit ();
	}

}
