/*
 * Text panel showing the player's rank between the nearest simulated opponents, refreshed on
 * startup and then every checkInterval seconds from Update.
 */
using UnityEngine;

public class xcOppUIControl : DCAnimSimpleObject {
	
	public UILabel prevLable;
	public UILabel youLabel;
	public UILabel nextLebal;
	
	public Transform pointPrev;
	public Transform pointYou;
	public Transform pointNext;
	
	float timer;
	public float checkInterval = 2.0f;

	public void updateRank()
	{
		GameControl.Instance.gameData.currentBullsRatio = TargetProvider.Instance.getBullsEyeRatio();
		GameControl.Instance.gameData.currentFireSpeed = TargetProvider.Instance.getFireSpeed();
		// Opponents advance by the fixed checkInterval on every call, including the first call
		// from startup.
		GameControl.Instance.gameData.simulOppData(checkInterval);
		
		// 내 순위
		int score = GameControl.Instance.userData.LastScore;
		int rank = GameControl.Instance.gameData.getRank(score);
		GameControl.Instance.gameData.lastRank = rank;
		// Rank 3 with score 1500 reads "3. You" above "1500".
		youLabel.text = string.Format("{0}. You\n{1}", rank, score);
		
		OppData prevOpp;
		OppData nextOpp = null;
		prevOpp = GameControl.Instance.gameData.getOppByScoreNear(score, true);
		if(prevOpp != null)
		{
			rank = GameControl.Instance.gameData.getRank(prevOpp.score);
			prevLable.text = string.Format("{0}. {1}\n{2}", rank, prevOpp.name, prevOpp.score);
		}
		else
		{
			// A side with no neighbouring opponent shows "---".
			prevLable.text = "---";
		}
		
		nextOpp = GameControl.Instance.gameData.getOppByScoreNear(score, false);
		if(nextOpp != null)
		{
			rank = GameControl.Instance.gameData.getRank(nextOpp.score);
			// The next opponent is listed one place below the rank getRank returns for its score,
			// so 7 shows as 8.
			nextLebal.text = string.Format("{0}. {1}\n{2}", rank+1, nextOpp.name, nextOpp.score);
		}
		else
		{
			nextLebal.text = "---";
		}
	}
	
	public override void startup()
	{
		base.startup();
		timer = 0.0f;
		updateRank();
	}
	
	// Update is called once per frame
	void Update () {
		if(!isStarted)
			return;
		timer += Time.deltaTime;
		if(timer > checkInterval)
		{
			timer = 0.0f;
			updateRank();
		}
	}
}
