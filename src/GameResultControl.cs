using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A round passed: the ranking of those who go on, the player's rank and score, and the round prize
/// and round bonus already paid. Next goes to the next round's info through the loading screen.
/// </summary>
public class GameResultControl : DCAnimSimpleObject
{
	public UILabel roundNumLabel;
	public UILabel rankLabel;
	public UILabel scoreLabel;
	public UILabel prizeLabel;
	public UILabel bonusLabel;
	public UILabel rankingLabel;
	
	public override void startup()
	{
		display();
		base.startup();
	}
	
	void display()
	{
		GameControl gc = GameControl.Instance;
		// RoundsNum already points at the next round.
		int round = gc.getCheckPointData().RoundsNum - 1;
		if(round < 0) round = 0;
		int clearLine = gc.rewardData.roundClearLine[round];
		
		OppData me = new OppData();
		me.name = gc.userName;
		me.score = gc.userData.LastScore;
		List<OppData> order = gc.oppDataOrder(me, false);
		
		string ranking = string.Empty;
		for(int i = 0; i < order.Count && i < clearLine; i++)
		{
			string line = string.Format("{0} {1} {2}", DCUtility.getNumberSeqString(i + 1), order[i].name, order[i].score);
			if(order[i] == me)
			{
				line = "[ffee55]" + line + "[-]";
			}
			ranking += (i > 0 ? "\n" : string.Empty) + line;
		}
		
		roundNumLabel.text = string.Format("ROUND {0}", round + 1);
		rankLabel.text = DCUtility.getNumberSeqString(order.IndexOf(me) + 1);
		scoreLabel.text = me.score.ToString();
		prizeLabel.text = string.Format("+(c){0}", gc.rewardData.roundClearPrize[round]);
		bonusLabel.text = string.Format("+(c){0}", gc.getTournamentData().bonusCoin);
		rankingLabel.text = ranking;
	}
	
	public void buttonAct_next()
	{
		goThroughLoading(DCGameStep.roundInfo);
	}
	
	public override void message(DCMsgType msg, object arg)
	{
		switch(msg)
		{
		case DCMsgType.switchMessage:
			Dictionary<string, string> dic = arg as Dictionary<string, string>;
			if(dic["id"] == "exit" && dic["msg"] == "yes")
			{
				goThroughLoading(DCGameStep.titleIntro);
			}
			break;
		}
	}
}
