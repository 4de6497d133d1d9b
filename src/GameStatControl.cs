using UnityEngine;

/// <summary>
/// Statistics of the four tournaments: season, score and medals. While it shows,
/// AppControl.stateFlag is "statistic" so the back key returns to the title.
/// </summary>
public class GameStatControl : DCAnimSimpleObject
{
	// One label per tournament 0 to 3.
	public UILabel[] statLabel;
	
	public override void startup()
	{
		AppControl.Instance.stateFlag = "statistic";
		display();
		base.startup();
	}
	
	public override void quit()
	{
		AppControl.Instance.stateFlag = string.Empty;
		base.quit();
	}
	
	void display()
	{
		GameControl gc = GameControl.Instance;
		for(int i = 0; i < statLabel.Length; i++)
		{
			CheckPointData cpd = gc.userData.getCheckpointData(i);
			statLabel[i].text = string.Format("{0}\n{1} {2}  SCORE {3}\nGOLD {4}  SILVER {5}  BRONZE {6}",
				Localization.Get(gc.rewardData.tournamentData[i].name), Localization.Get("season"), cpd.SeasonNum, cpd.Score,
				cpd.goldCount, cpd.silverCount, cpd.bronzeCount);
		}
	}
	
	// Same as the back key's "statistic" case in AppControl.Update.
	public void buttonAct_back()
	{
		DCObjectProvider.Instance.startupObject(DCObjectType.background, false);
		DCObjectProvider.Instance.startupObject(DCObjectType.titleMenu);
		DCObjectProvider.Instance.quitObject(DCObjectType.gameStat);
	}
}
