/*
 * Confirmation dialog for retrying the previous season. Startup caches the tournament type, season
 * number and retry cost and shows them. When the player can afford it, retry charges the cost,
 * steps the checkpoint back one season, counts the retry, restarts both tournament info screens
 * and closes.
 */
using UnityEngine;

public class SeasonRetryConfirmControl : DCAnimSimpleObject {

	public UILabel prevSeasonLabel;
	public UILabel costLabel;

	DCCost retryCost;

	int tournamentType, seasonNum;
	public override void startup(){
		base.startup();

		tournamentType = GameControl.Instance.tournamentType;
		seasonNum      = GameControl.Instance.userData.getCheckpointData(tournamentType).SeasonNum;

		retryCost      = GameControl.Instance.getSeasonRetryCost(tournamentType); 
		updateContents();
	}
	
	public void updateContents(){
		// A stored season 4 shows 3, the season the retry returns to.
		prevSeasonLabel.text = (seasonNum-1).ToString();
		costLabel.text       = retryCost.getCostString();
	}

	public void buttonAct_close(){
		quit();
	}

	public void buttonAct_retry(){
		if( GameControl.Instance.userData.isExistCredit( retryCost ) ){
			GameControl.Instance.userData.consumeCredit( retryCost );
			GameControl.Instance.userData.getCheckpointData( tournamentType ).SeasonNum--;
			GameControl.Instance.userData.getCheckpointData( tournamentType ).RetrySeasonCount++;
			// 自分を更新させる
			DCObjectProvider.Instance.startupObject(DCObjectType.tournamentInfo);
			// simpleInfoも更新
			DCObjectProvider.Instance.startupObject(DCObjectType.tournamentSimpleInfo);
		}
		else{
			// エラー
			
			return;
		}
		quit();
	}
}
