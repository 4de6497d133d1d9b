using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Restart of a tournament (arg: 0 to 3) from its first season for seasonRestartCost of that
/// tournament. With too little credit the switch dialog offers the shop on the missing currency.
/// </summary>
public class ReviveMenuControl : DCAnimSimpleObject
{
	public UILabel titleLabel;
	public UILabel seasonNumLabel;
	public UILabel costLabel;
	
	int tournament;
	
	public override void startup(object arg)
	{
		tournament = (int)arg;
		startup();
	}
	
	public override void startup()
	{
		GameControl gc = GameControl.Instance;
		titleLabel.text = Localization.Get(gc.rewardData.tournamentData[tournament].name);
		seasonNumLabel.text = string.Format("{0} {1}", Localization.Get("season"), gc.userData.getCheckpointData(tournament).SeasonNum);
		costLabel.text = gc.seasonRestartCost[tournament].getCostString();
		base.startup();
	}
	
	public void buttonAct_restart()
	{
		GameControl gc = GameControl.Instance;
		DCCost cost = gc.seasonRestartCost[tournament];
		
		if(gc.userData.isExistCredit(cost))
		{
			gc.userData.consumeCredit(cost);
			// Back to the first season; the score so far is kept, as a season retry keeps it.
			CheckPointData cpd = gc.userData.getCheckpointData(tournament);
			cpd.SeasonNum = 1;
			cpd.RoundsNum = 0;
			cpd.RoundsScore = cpd.Score;
			gc.saveUserData();
			// The layer below (select tournament) starts again and shows the new season.
			UIMenuControl.outMenu();
		}
		else
		{
			DCObjectProvider.Instance.startupObjectToChild(DCObjectType.switchDlg, new Dictionary<string, string>{
				{"id", "revive"}, {"message", Localization.Get(cost.costType == DCCostType.bucks ? "switchMsg2" : "switchMsg3")}
			}, this);
		}
	}
	
	public void buttonAct_close()
	{
		UIMenuControl.outMenu();
	}
	
	public override void message(DCMsgType msg, object arg)
	{
		switch(msg)
		{
		case DCMsgType.switchMessage:
			Dictionary<string, string> dic = arg as Dictionary<string, string>;
			if(dic["id"] == "revive" && dic["msg"] == "yes")
			{
				bool isBucks = GameControl.Instance.seasonRestartCost[tournament].costType == DCCostType.bucks;
				UIMenuControl.popMenu(DCObjectType.shop, isBucks ? ShopControl.ItemCategory.bucks : ShopControl.ItemCategory.coin);
			}
			break;
		}
	}
}
