/*
 * Shows the equipped gun's rounds as active bullet objects on a rotating jacket, and runs the
 * reload when the count reaches zero. startup picks one of three jacket and bullet sets from the
 * gun's capacity and subscribes updateJacket to gameData.OnBulletChange, and quit removes it. An
 * empty cylinder leads, after a 0.1 s wait, to reload. reload stops aiming, picks a reload time
 * and starts a count animation that is given addBullet and fullBullet. fullBullet restores the
 * full count and restarts aiming.
 */
using UnityEngine;

[System.Serializable]
public class BulletObject
{
	public GameObject[] bullets;
}

public class BulletUIControl : DCAnimSimpleObject {

	public GameObject[] jacketObject;
	public BulletObject[] bullets;
	public GameObject reloadLabelObject;

	private float jacketRot;

	private int bulletMaxNum;
	private int bulletType;

	private UserData ud;
	private GunProperty gp;
	private GunUpgradeData gud;

	public void updateJacket(){
		int num = GameControl.Instance.gameData.BulletNum;
		// The clamp keeps the loops below from indexing past the active set.
		num = (num> bulletMaxNum) ? bulletMaxNum : num;

		for(int i = 0; i < num; i++){
			bullets[bulletType].bullets[i].SetActive(true);
		}

		for(int i = num; i < bulletMaxNum; i++){
			bullets[bulletType].bullets[i].SetActive(false);
		}

		// Running animations are cleared before the delayed reload is queued, and reload checks
		// the count again before it acts.
		if(num <= 0){
			DCAnimation.removeAnimation(gameObject);
			DCAnimation.addWaitAnim(gameObject, 0.1f, reload);
		}

		// Integer arithmetic: with 8 rounds and 3 left, 360/8 is 45 and 5 are spent, giving 225
		// degrees, while a full cylinder gives 0. Stopping the previous tween keeps quick shots
		// from competing over the rotation.
		jacketRot = 360 / bulletMaxNum * (bulletMaxNum - num);
		jacketRot = jacketRot % 360;
		iTween.Stop(jacketObject[bulletType]);
		iTween.RotateTo(
			jacketObject[bulletType], 
			iTween.Hash("z", jacketRot, "time", 0.2f, "easetype", iTween.EaseType.easeInCirc, "islocal", true)
		);
	}

	void reload(){
		// Returns if bullets were added during the wait.
		if(GameControl.Instance.gameData.BulletNum > 0) return;

		AimSystem aima = DCObjectProvider.Instance.getObject(DCObjectType.aimSystem) as AimSystem;
		aima.aimStop();

		GameControl.Instance.gameData.IsReloadTime += 1;

		reloadLabelObject.SetActive(true);

		DCAnimation.removeAnimation(gameObject);

		// The base time shrinks as the upgrade step's cost vector grows, and a speed loader
		// replaces it with 0.5 s. Additional loaders are used up before the practice or user
		// stock.
		float time = gp.reloadBasicSpeed / gp.reloadCost[gud.UpgradeStepReloadSpeed].magnitude;
		bool isSpeedReload = false;
		if(GameControl.Instance.tournamentType == (int)GameTournament.practice) {
			if(GameControl.Instance.gameData.PracticeSPLoaderNum + GameControl.Instance.gameData.AdditionalSpeedloadNum > 0){
				isSpeedReload = true;
				if(GameControl.Instance.gameData.AdditionalSpeedloadNum > 0) GameControl.Instance.gameData.AdditionalSpeedloadNum -= 1;
				else GameControl.Instance.gameData.PracticeSPLoaderNum -= 1;
				time = 0.5f;
			}
		} else if(GameControl.Instance.userData.SpeedLoaderNum + GameControl.Instance.gameData.AdditionalSpeedloadNum > 0) {
			isSpeedReload = true;
			if(GameControl.Instance.gameData.AdditionalSpeedloadNum > 0) GameControl.Instance.gameData.AdditionalSpeedloadNum -= 1;
			else GameControl.Instance.userData.SpeedLoaderNum -= 1;
			time = 0.5f;
		}

		aima.reloadAnim(time, isSpeedReload);
		DCAnimation.addCountAnim(gameObject, 0, 7, bulletMaxNum, time, addBullet, fullBullet);
	}

	public void addBullet(int num){
		DCUtility.soundPop(gameObject, "pull");
		GameControl.Instance.gameData.BulletNum = num;
	}

	public void fullBullet(){
		GameControl.Instance.gameData.IsReloadTime = 0;
		GameControl.Instance.gameData.BulletNum = bulletMaxNum;
		AimSystem aima = DCObjectProvider.Instance.getObject(DCObjectType.aimSystem) as AimSystem;
		aima.aimStartFromReload();
		reloadLabelObject.SetActive(false);
	}

	public override void startup ()
	{
		jacketRot = 0;

		base.startup ();
		reloadLabelObject.SetActive(false);
		ud = GameControl.Instance.getUserData();
		gp = GameControl.Instance.getGunProperty(ud.currentEquip[0]);
		gud = ud.getGunUpgradeData(ud.currentEquip[0]);


		bulletMaxNum = gp.bulletLoaders;


		// Capacities of 7 and 8 get their own sets, and every other capacity uses set 0, which
		// must hold at least that many bullets.
		switch(bulletMaxNum){
			case 7:
				bulletType = 1;
				jacketObject[0].SetActive(false);
				jacketObject[1].SetActive(true);
				jacketObject[2].SetActive(false);
			break;
			case 8:
				bulletType = 2;
				jacketObject[0].SetActive(false);
				jacketObject[1].SetActive(false);
				jacketObject[2].SetActive(true);
			break;
			default:
				bulletType = 0;
				jacketObject[0].SetActive(true);
				jacketObject[1].SetActive(false);
				jacketObject[2].SetActive(false);
			break;
		}

		for(int i = 0; i < bulletMaxNum; i++){
			bullets[bulletType].bullets[i].SetActive(true);
		}

		GameControl.Instance.gameData.OnBulletChange += updateJacket;
	}

	public override void quit ()
	{
		base.quit ();
		GameControl.Instance.gameData.OnBulletChange -= updateJacket;
	}
}
