/*
 * Round-failed screen that shows the round, score and rank, the equipped gun and the cost of
 * retrying, and submits the running total to a leaderboard. A retry spends credit and moves to the
 * round info step through the loading screen's OnActionImpact. The title button reaches the title
 * intro the same way. When credit is short, a switch dialog with id "eli" opens, and its answer
 * comes back through message to switchControl, which can open the coin shop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (UIPanel))]
public class EliminatedControl : DCAnimSimpleObject {

	public UILabel roundsRankLabel;

	public UILabel gunNameLabel;
	public UILabel costLabel;
	public UILabel roundNumLabel;
	public UILabel roundNumOnlyLabel;
	public GameObject gunAnchor;
	public GameObject creditAnchor;

	private int rank;
	private int roundNum;
	/// <summary>
	/// Blocks repeated retry presses until the retry either starts or fails for lack of credit.
	/// </summary>
	private bool isNextButtonPress;

	public override void startup ()
	{
		isNextButtonPress = false;
		display ();
		updateGunObject ();
		base.startup ();
		updateCredit ();
	}

	public override void quit ()
	{
		base.quit ();
	}

	private void display(){

		UserData ud = GameControl.Instance.userData;
		GameData gd = GameControl.Instance.gameData;
		CheckPointData cpd = GameControl.Instance.getCheckPointData();

		// RoundsNum is zero-based: it indexes retryRoundCost directly and is shown plus one, so 0
		// reads "ROUND 1".
		roundNum = ud.getCheckpointData(GameControl.Instance.tournamentType).RoundsNum;
		
		rank = gd.getRank(ud.LastScore);

		OppData myScore = new OppData();
		myScore.name = "Player";
		myScore.score = ud.LastScore;
		// Enters the player's last score into the opponent ordering under the name "Player".
		GameControl.Instance.oppDataOrder(myScore, false);

		DCCost cost = GameControl.Instance.retryRoundCost[roundNum];
		
		roundNumLabel.text = string.Format("ROUND {0}", (roundNum + 1));
		roundNumOnlyLabel.text = (roundNum + 1).ToString();
		roundsRankLabel.text = string.Format("Sore : [ffdd55]{0}[-] / Rank : [ffdd55]{1}[-]", ud.LastScore, rank);
		costLabel.text = cost.getCostString ();

		gunNameLabel.text = Localization.Get(GameControl.Instance.getItemData(GameControl.Instance.userData.getGroupedEquipedItem("GN")).itemName);

		if(GameControl.Instance.tournamentType >= 0 && GameControl.Instance.tournamentType <= 3){
			// Only tournament types 0 to 3 submit. The cap rises by 10,000,000 per type, so type 2
			// gives 40,000,000, and a total at or above the cap is not submitted.
			int topScore = 20000000 + GameControl.Instance.tournamentType * 10000000;

			int totalScore = cpd.RoundsScore + ud.LastScore;

			if(totalScore < topScore){
				SA_Singleton<GooglePlayManager>.Instance.SubmitScore(DCConst.leaderboardID[GameControl.Instance.tournamentType], totalScore);
			}
		}
	}

	public void updateGunObject(){
		// Clears any previous gun model, then instantiates the equipped "GN" item's prefab and
		// resets it to the anchor's local origin.
		foreach(Transform b in gunAnchor.transform){
			Destroy(b.gameObject);
		}
		ItemData id = GameControl.Instance.getItemData(GameControl.Instance.userData.getGroupedEquipedItem("GN"));
		GameObject prefab = DCResourceManager.getObject(id.referencePath);
		GameObject gun = Instantiate(prefab) as GameObject;
		gun.transform.parent = gunAnchor.transform;
		gun.transform.localScale = Vector3.one;
		gun.transform.localRotation = Quaternion.identity;
		gun.transform.localPosition = Vector3.zero;
	}

	public void updateCredit(){
		Hashtable hash = new Hashtable();
		// Places the credit panel at creditAnchor with bucks hidden, while coins and shop buttons
		// stay visible.
		hash.Add("pos", creditAnchor.transform.position);
		hash.Add ("bucks", "no");
		UIMenuControl.appendMenu(DCObjectType.credit, hash);
	}

	public void buttonAct_retry(){
		if(isNextButtonPress) return;
		isNextButtonPress = true;
		DCCost cost = GameControl.Instance.retryRoundCost[roundNum];
		if(GameControl.Instance.userData.isExistCredit(cost)){
			GameControl.Instance.userData.consumeCredit(cost);
			DCObject loadingObject = DCObjectProvider.Instance.getObject(DCObjectType.loading);
			loadingObject.OnActionImpact += nextStep;
			DCObjectProvider.Instance.startupObject(DCObjectType.loading);
		} else {
			isNextButtonPress = false;
			string desc = Localization.Get("switchMsg3");
			Dictionary<string, string> hash = new Dictionary<string, string>();
			hash.Add("id", "eli");
			hash.Add("message", desc);
			DCObjectProvider.Instance.startupObjectToChild ((DCObjectType)DCViewIndex.switchUI, hash, this);
		}
	}

	public void nextStep(){
		DCObject loadingObject = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		// Unhooking before the loading object quits stops this handler from running on later uses
		// of the same loading screen.
		loadingObject.OnActionImpact -= nextStep;
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		GameControl.Instance.nextStep(DCGameStep.roundInfo);
		quit();
	}

	public void switchControl(string id, string msg){
		if(id != "eli") return;
		if(msg == "yes"){
			UIMenuControl.popMenu(DCObjectType.shop, ShopControl.ItemCategory.coin);
		}
	}

	public override void message (DCMsgType msg, object arg)
	{
		switch(msg){
			case DCMsgType.switchMessage:
				Dictionary<string, string> hash = arg as Dictionary<string, string>;
				switchControl(hash["id"], hash["msg"]);
				break;
			default: break;
		}
	}

	public void buttonAct_title(){
		DCObject loadingObject = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		loadingObject.OnActionImpact += nextExit;
		DCObjectProvider.Instance.startupObject(DCObjectType.loading);
	}

	public void nextExit(){
		DCObject loadingObject = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		loadingObject.OnActionImpact -= nextExit;
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		GameControl.Instance.nextStep(DCGameStep.titleIntro);
		quit ();
	}

	public void buttonAct_gunReplace(){
		UIMenuControl.popMenu(DCObjectType.shop, ShopControl.ItemCategory.gun);
	}
} 
