/*
 * Tournament info screen: startup fills the prize, season and score labels from the current
 * tournament and checkpoint data. It then shows or hides the season-retry button and opens a bucks
 * or coin credit panel to match the retry cost type. The previous button subscribes nextPrev to
 * the loading object's OnActionImpact; nextPrev unsubscribes, closes loading and returns to
 * tournament selection. With enough credit, retry opens the confirm dialog; otherwise it opens a
 * child dialog whose yes reply, routed through message, opens the matching shop tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TournamentInfoControl : DCAnimSimpleObject {
	public GameObject retryButtonObj;
	public GameObject seasonInfoObj;
	public GameObject pointSeasonPoint1, pointSeasonPoint2;

	public UILabel roundBonusLabel;
	public UILabel[] tournamentWinLabel;
	public UILabel seasonNumLabel, seasonScoreLabel;
	public UILabel retrySeasonLabel;
	public UILabel retrySeasonCostLabel;

	public UILabel seasonStartLabel;

	public GameObject pointBuckCredit, pointCoinCredit;

	/// <summary>
	/// Set by nextStep so that it acts only once per startup.
	/// </summary>
	bool isNextButtonPress;

	public override void startup(){

		isNextButtonPress = false;

		display();
		base.startup();
		updateRetrySeasonbutton();

		DCUtility.soundPop(this.gameObject, "steelChain");
	}

	/// <summary>
	/// Moves to round info directly, without closing the loading screen or quitting this control as
	/// nextStep does.
	/// </summary>
	public void buttonAct_next(){
		GameControl.Instance.nextStep( DCGameStep.roundInfo );
	}
	public void nextStep(){
		if( isNextButtonPress == true ){
			return;
		}
		isNextButtonPress = true;
		
		DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		loadingObj.OnActionImpact -= nextStep; // ちゃんと外しておく
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		
		GameControl.Instance.nextStep( DCGameStep.roundInfo );
		quit();
	}
	public void buttonAct_prev(){
		DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		loadingObj.OnActionImpact += nextPrev;
		
		DCObjectProvider.Instance.startupObject(DCObjectType.loading);
	}
	public void nextPrev(){
		DCObject loadingObj = DCObjectProvider.Instance.getObject(DCObjectType.loading);
		loadingObj.OnActionImpact -= nextPrev; // ちゃんと外しておく
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		
		GameControl.Instance.nextStep( DCGameStep.selectTournament );
		quitForced();
	}

	// サイズや表示の調節など
	void display(){
		TournamentData data = GameControl.Instance.getTournamentData();
		CheckPointData checkpointData = GameControl.Instance.getCheckPointData();
		
		// 報酬周り
		roundBonusLabel.text = string.Format( "(c){0}", data.bonusCoin);
		// Expects at least three prize tiers; a tier with a positive bucks prize shows bucks above
		// coins, otherwise coins only.
		for( int i = 0 ; i < 3 ; i ++ ){
			if( data.bucksPrize[i] > 0 ){
				tournamentWinLabel[i].text = string.Format( "+(b)[ffee55]{1}[-]\n[ffdd55](c){0}[-]",data.coinPrize[i],data.bucksPrize[i]);
			}
			else{
				tournamentWinLabel[i].text = string.Format( "+[ffdd55](c){0}[-]",data.coinPrize[i]);
			}
		}

		// 最初のシーズンから始める場合
		if( checkpointData.SeasonNum == 1 ){
			// Season 1 puts the season block at the first anchor point; any later season, e.g. 3,
			// puts it at the second.
			seasonInfoObj.transform.localPosition = pointSeasonPoint1.transform.localPosition;
		}
		// 違うシーズンから始める時
		else{
			seasonInfoObj.transform.localPosition = pointSeasonPoint2.transform.localPosition;
		}

		seasonNumLabel.text = string.Format("{0}",checkpointData.SeasonNum);

		seasonStartLabel.text = string.Format("{0} {1}",checkpointData.SeasonNum, Localization.Get("startSeason"));
		
		seasonScoreLabel.text = checkpointData.Score.ToString();
	}

	// _retrySeasonbutton
	public void updateRetrySeasonbutton(){
		CheckPointData checkpointData = GameControl.Instance.getCheckPointData();
		// 現在のシーズンがリトライ可能か
		if( checkpointData.SeasonNum <= 1 ){
			// At season 1 or below there is no earlier season to retry, so the button is hidden
			// and the credit panel closed.
			retryButtonObj.SetActive(false);
			DCObjectProvider.Instance.quitObject(DCObjectType.credit);
		}
		else{
			// Season 4 gives a label of 3/ followed by the localized pass text.
			retryButtonObj.SetActive(true);
			// ラベル更新
			retrySeasonLabel.text = string.Format( "{0}/{1}", checkpointData.SeasonNum - 1, Localization.Get("pass") );
			// コストの表示
			retrySeasonCostLabel.text = GameControl.Instance.getSeasonRetryCost( GameControl.Instance.tournamentType ).getCostString();

			// Opens the credit panel for the cost's currency at its anchor; the extra argument set
			// to no names the other currency.
			if( GameControl.Instance.getSeasonRetryCost( GameControl.Instance.tournamentType ).costType == DCCostType.bucks ){
				
				Hashtable arg = new Hashtable();
				arg.Add("pos", pointBuckCredit.transform.position );
				arg.Add("coin","no");
				UIMenuControl.appendMenu( DCObjectType.creditBucksInfoList, arg );
			}
			else{
				
				Hashtable arg = new Hashtable();
				arg.Add("pos", pointCoinCredit.transform.position );
				arg.Add("bucks", "no" );
				UIMenuControl.appendMenu( DCObjectType.creditCoinInfoList, arg );
			}

		}
	}


	/// <summary>
	/// Only replies from the bs (bucks) and cs (coin) child dialogs count, and only a yes answer
	/// opens the shop on the matching category.
	/// </summary>
	public void switchControl( string id, string msg ){ // 子供のとこ
		if( id != "bs" && id != "cs" ){ // 子供のidじゃないときはぬく
			return;
		}
		
		if( msg == "yes" ){ // ショップに飛ぶ
			if(id == "bs" ){
				UIMenuControl.popMenu( DCObjectType.shop, ShopControl.ItemCategory.bucks );
			}
			else{
				UIMenuControl.popMenu( DCObjectType.shop, ShopControl.ItemCategory.coin );
			}
		}
	}

	/// <summary>
	/// For switchMessage the argument must be a string dictionary with id and msg entries.
	/// </summary>
	public override void message( DCMsgType msg, object arg){
		switch( msg ){
		case DCMsgType.switchMessage : 
		{
			Dictionary<string,string> dic  = arg as Dictionary<string,string>;
			switchControl( dic["id"], dic["msg"] );
		}
			break;
		}
	}

	// リトライ確認画面への移行
	public void buttonAct_retrySeason(){

		// Without enough credit, opens a child dialog tagged bs or cs by cost type, so
		// switchControl knows which shop to open.
		if( GameControl.Instance.userData.isExistCredit( GameControl.Instance.getSeasonRetryCost( GameControl.Instance.tournamentType) ) ){
			DCObjectProvider.Instance.startupObject( DCObjectType.seasonRetryDlg );
		}
		else{
			if( GameControl.Instance.getSeasonRetryCost( GameControl.Instance.tournamentType ).costType == DCCostType.bucks ){
				
				DCObjectProvider.Instance.startupObjectToChild(DCObjectType.cannotUseBucks, new Dictionary<string,string>{
					{"id","bs"} , {"message",Localization.Get("switchMsg2")}
				}, this);
			}
			else{
				
				DCObjectProvider.Instance.startupObjectToChild(DCObjectType.cannotUseBucks, new Dictionary<string,string>{
					{"id","cs"} , {"message",Localization.Get("switchMsg3")}
				}, this);
			}
		}
	}
}
