/*
 * Exit dialog that quits the application, cancels, or opens another game's store listing.
 */
using UnityEngine;

public class ExitControl : DCAnimSimpleObject {

	public void buttonAct_exit(){
		Application.Quit();
	}

	public void buttonAct_cancel(){
		quit();
	}

	public void buttonAct_sleighChamp(){
		Application.OpenURL("market://details?id=com.example.partnergame");
	}
}
