/*
 * Displays the player's bucks and coin totals with optional shop buttons, and refreshes them
 * whenever userData raises OnCreditUpdate. startup(arg) applies layout options from a Hashtable
 * and then runs the plain startup.
 */
using UnityEngine;
using System.Collections;

public class CreditControl : DCAnimSimpleObject {

	public GameObject anchor;
	public GameObject bucksObject;
	public GameObject coinObject;
	public UILabel bucksLabel;
	public UILabel coinLabel;
	public GameObject btnCoin;
	public GameObject btnBucks;

	public GameObject[] bucksPos;

	public override void startup(object arg){
		Hashtable hash = arg as Hashtable;
		if(arg == null) return;

		// Each part is hidden only when its key maps to "no". A missing key or any other value
		// shows it.
		if(hash.ContainsKey("coin") && (string)hash["coin"] == "no"){
			coinObject.SetActive(false);
		} else {
			coinObject.SetActive(true);
		}

		if(hash.ContainsKey("bucks") && (string)hash["bucks"] == "no"){
			bucksObject.SetActive(false);
		}else {
			bucksObject.SetActive(true);
		}

		if(hash.ContainsKey("shopBtn") && (string)hash["shopBtn"] == "no"){
			// Without shop buttons the bucks display moves to bucksPos[1], and otherwise it uses
			// bucksPos[0].
			DCObject.posSelect(bucksObject, bucksPos, 1);
			btnCoin.SetActive(false);
			btnBucks.SetActive(false);
		} else {
			DCObject.posSelect(bucksObject, bucksPos, 0);
			btnCoin.SetActive(true);
			btnBucks.SetActive(true);
		}

		if(hash.ContainsKey ("pos")){
			anchor.transform.position = (Vector3)hash["pos"];
		}
		startup();
	}

	public override void startup ()
	{
		// Removing the handler before adding it keeps a single subscription across repeated
		// startups.
		GameControl.Instance.userData.OnCreditUpdate -= updateCredit;
		GameControl.Instance.userData.OnCreditUpdate += updateCredit;
		updateCredit();
		base.startup ();
	}

	public void updateCredit(){
		bucksLabel.text = GameControl.Instance.userData.BucksNum.ToString();
		coinLabel.text = GameControl.Instance.userData.CoinNum.ToString();
	}

	public void buttonAct_bucksBuy(){
		UIMenuControl.popMenu(DCObjectType.shop, ShopControl.ItemCategory.bucks);
	}

	public void buttonAct_coinBuy(){
		UIMenuControl.popMenu(DCObjectType.shop, ShopControl.ItemCategory.coin);
	}

}
