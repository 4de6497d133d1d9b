using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The coming round: its number, participants, clear line and prize. Next goes to the countdown
/// through the loading screen; the back key's exit question answered yes goes to the title.
/// </summary>
public class RoundInfoControl : DCAnimSimpleObject
{
	public UILabel roundNumLabel;
	public UILabel participantLabel;
	public UILabel clearLineLabel;
	public UILabel prizeLabel;
	
	public override void startup()
	{
		display();
		base.startup();
	}
	
	void display()
	{
		RewardData rd = GameControl.Instance.rewardData;
		int round = GameControl.Instance.getCheckPointData().RoundsNum;
		
		roundNumLabel.text = string.Format("ROUND {0}", round + 1);
		participantLabel.text = rd.roundParticipant[round].ToString();
		clearLineLabel.text = string.Format("TOP {0}", rd.roundClearLine[round]);
		prizeLabel.text = string.Format("+(c){0}", rd.roundClearPrize[round]);
	}
	
	public void buttonAct_next()
	{
		goThroughLoading(DCGameStep.stageStartMsg);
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
