using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shown for a moment after a tournament round (types 0 to 3): ranks the player among the rivals,
/// settles the round and saves, then moves on to the game result, the season result or eliminated.
/// </summary>
public class InstantRoundResultControl : DCAnimSimpleObject
{
	public UILabel rankLabel;
	public UILabel scoreLabel;
	public UILabel resultLabel;
	public float showTime = 2.0f;
	
	DCGameStep next;
	
	public override void startup()
	{
		base.startup();
		
		// Play is over: the targets, the play model and the hint stop here.
		DCObjectProvider.Instance.quitObject(DCObjectType.targetProvider);
		DCObjectProvider.Instance.quitObject(DCObjectType.playModel);
		DCObjectProvider.Instance.quitObject(DCObjectType.hintWindow);
		
		next = settleRound();
		
		DCAnimation.removeAnimation(gameObject);
		DCAnimation.addWaitAnim(gameObject, showTime, goNext);
	}
	
	DCGameStep settleRound()
	{
		GameControl gc = GameControl.Instance;
		UserData ud = gc.userData;
		RewardData rd = gc.rewardData;
		CheckPointData cpd = gc.getCheckPointData();
		int round = cpd.RoundsNum;
		
		OppData me = new OppData();
		me.name = gc.userName;
		me.score = ud.LastScore;
		// Also keeps the rivals who passed for the next round.
		List<OppData> order = gc.oppDataOrder(me);
		int rank = order.IndexOf(me) + 1;
		bool isPassed = rank <= rd.roundClearLine[round];
		
		rankLabel.text = DCUtility.getNumberSeqString(rank);
		scoreLabel.text = ud.LastScore.ToString();
		resultLabel.text = Localization.Get(isPassed ? "pass" : "failure");
		
		// Every passed round pays its prize and the round bonus, the last one too.
		if(isPassed)
		{
			ud.CoinNum += rd.roundClearPrize[round] + gc.getTournamentData().bonusCoin;
		}
		
		DCGameStep step;
		if(!isPassed)
		{
			step = DCGameStep.eliminated;
		}
		else if(round < rd.roundClearLine.Length - 1)
		{
			cpd.RoundsScore += ud.LastScore;
			cpd.RoundsNum++;
			step = DCGameStep.stageResult;
		}
		else
		{
			TournamentData td = gc.getTournamentData();
			switch(rank)
			{
			case 1: cpd.goldCount++; break;
			case 2: cpd.silverCount++; break;
			case 3: cpd.bronzeCount++; break;
			}
			if(rank <= 3)
			{
				ud.CoinNum += td.coinPrize[rank - 1];
				ud.BucksNum += td.bucksPrize[rank - 1];
			}
			// Score is the running total of every round played in this tournament.
			cpd.Score = cpd.RoundsScore + ud.LastScore;
			cpd.RoundsScore = cpd.Score;
			cpd.SeasonNum++;
			cpd.RoundsNum = 0;
			step = DCGameStep.seasonResult;
			// The season result, unlike the game result, leaves play's background and camera as they are.
			DCObjectProvider.Instance.quitObject(DCObjectType.bgControl);
			gc.camObject.transform.localPosition = Vector3.zero;
			gc.camObject.transform.eulerAngles = Vector3.zero;
		}
		
		gc.saveUserData();
		return step;
	}
	
	void goNext()
	{
		GameControl.Instance.nextStep(next);
	}
}
