/*
 * Event popup whose buttons both close the event window and quit, and play now also moves to event
 * gameplay.
 */
using UnityEngine;

public class EventPopControl : DCAnimSimpleObject {

	public void buttonAct_close(){
		GameControl.Instance.CloseEventWindow();
		quit ();
	}

	public void buttonAct_playnow(){
		GameControl.Instance.CloseEventWindow();
		GameControl.Instance.nextStep(DCGameStep.eventGamePlay);
		quit ();
	}

}
