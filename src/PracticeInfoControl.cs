/*
 * Sets practice-mode speedloader counts on startup, then leads through a loading screen to the
 * stage start message or tournament selection. Each button adds a handler to the loading object's
 * OnActionImpact and starts it. That handler removes itself, quits the loading object, advances
 * the game step and quits this screen.
 */
using UnityEngine;

public class PracticeInfoControl : DCAnimSimpleObject {

		// Use this for initialization
		public override void startup ()
		{
				base.startup ();
				// Looks up the gun equipped in group "GN" so its additionalSpeedloader value
				// carries into game data.
				GunProperty gp = GameControl.Instance.getGunProperty (GameControl.Instance.userData.getGroupedEquipedItem ("GN"));
				GameControl.Instance.gameData.AdditionalSpeedloadNum = gp.additionalSpeedloader;
				GameControl.Instance.gameData.PracticeSPLoaderNum = 10;
		}
		public void buttonAct_next ()
		{
				DCObject o = DCObjectProvider.Instance.getObject (DCObjectType.loading);
				o.OnActionImpact += new DCHandler.Handler (nextStep);
				DCObjectProvider.Instance.startupObject (DCObjectType.loading);
		}
		public void nextStep ()
		{
				DCObject o = DCObjectProvider.Instance.getObject (DCObjectType.loading);
				// Removing a fresh delegate works because delegates compare by target and method.
				o.OnActionImpact -= new DCHandler.Handler (nextStep);
				DCObjectProvider.Instance.quitObject (DCObjectType.loading);
				GameControl.Instance.nextStep (DCGameStep.stageStartMsg);
				quit ();
		}		
		public void buttonAct_prev ()
		{
				DCObject o = DCObjectProvider.Instance.getObject (DCObjectType.loading);
				o.OnActionImpact += new DCHandler.Handler (nextPrev);
				DCObjectProvider.Instance.startupObject (DCObjectType.loading);
		}
		public void nextPrev ()
		{
				DCObject o = DCObjectProvider.Instance.getObject (DCObjectType.loading);
				o.OnActionImpact -= new DCHandler.Handler (nextPrev);
				DCObjectProvider.Instance.quitObject (DCObjectType.loading);
				GameControl.Instance.nextStep (DCGameStep.selectTournament);
				quit ();
		}
}
