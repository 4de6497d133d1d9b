using UnityEngine;

/// <summary>
/// The season just finished: rank in its last round, medal for ranks 1 to 3, the tournament's prize
/// (already paid) and the total score. Next returns to the title through the loading screen.
/// </summary>
public class SeasonResultControl : DCAnimSimpleObject
{
	public UILabel seasonNumLabel;
	public UILabel rankLabel;
	public UILabel scoreLabel;
	public UILabel prizeLabel;
	public UISprite medalSprite;
	
	public override void startup()
	{
		display();
		base.startup();
		DCUtility.soundPop(gameObject, "award");
	}
	
	void display()
	{
		GameControl gc = GameControl.Instance;
		CheckPointData cpd = gc.getCheckPointData();
		TournamentData td = gc.getTournamentData();
		
		OppData me = new OppData();
		me.name = gc.userName;
		me.score = gc.userData.LastScore;
		int rank = gc.oppDataOrder(me, false).IndexOf(me) + 1;
		
		// SeasonNum already counts the next season.
		seasonNumLabel.text = string.Format("{0} {1}", Localization.Get("season"), cpd.SeasonNum - 1);
		rankLabel.text = DCUtility.getNumberSeqString(rank);
		scoreLabel.text = cpd.Score.ToString();
		
		medalSprite.gameObject.SetActive(rank <= 3);
		if(rank <= 3)
		{
			medalSprite.spriteName = "img_trophy" + rank;
			prizeLabel.text = td.bucksPrize[rank - 1] > 0 ?
				string.Format("+(c){0} +(b){1}", td.coinPrize[rank - 1], td.bucksPrize[rank - 1]) :
				string.Format("+(c){0}", td.coinPrize[rank - 1]);
		}
		else
		{
			prizeLabel.text = string.Empty;
		}
	}
	
	public void buttonAct_next()
	{
		goThroughLoading(DCGameStep.titleIntro);
	}
}
