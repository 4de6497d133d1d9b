/*
 * Victory screen that clears the daily reward, plays fireworks and an award sound, hides the
 * banner ad, and returns to the title intro on close.
 */
using UnityEngine;

public class EventGameSuccessControl : DCAnimSimpleObject {

	public BoxCollider fireworkArea;

	public override void startup ()
	{
		GameControl.Instance.ClearDailyReward();
		winAnimation ();
		base.startup ();
		DCUtility.soundPop(gameObject, "award");
		GameControl.Instance.adMedManager.HideBanner();
	}

	private void winAnimation(){
		// Each step of the count animation pops one firework at a random point inside
		// fireworkArea.
		DCAnimation.addCountAnim (gameObject, 1, 5, 10, 10.0f, popFireWork, null);
	}

	private void popFireWork(int num){
		DCUtility.effectPop(DCObjectType.ptcFireWork, DCUtility.getRandomPosFromCollider(fireworkArea), "fireWork");
	}

	public void buttonAct_close(){
		GameControl.Instance.nextStep(DCGameStep.titleIntro);
		quit ();
	}

}
