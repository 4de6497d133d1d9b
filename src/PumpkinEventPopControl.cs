/*
 * On startup, grants one buck if any daily bucks remain and spends one of them, then shows one
 * icon per remaining buck, so 2 left shows icons 0 and 1.
 */
using UnityEngine;

public class PumpkinEventPopControl : DCAnimSimpleObject
{
	public GameObject[] remainBucksIcon;
	public override void startup()
	{
		if(GameControl.Instance.userData.DailyBuckRemain > 0)
		{
			GameControl.Instance.userData.BucksNum++;
			GameControl.Instance.userData.DailyBuckRemain--;
		}
		updateRemainBucks();
		base.startup();
		
		DCUtility.soundPop(gameObject, "getBonus");
	}

	void updateRemainBucks()
	{
		for(int i=0; i<3; i++)
		{
			remainBucksIcon[i].SetActive(i < GameControl.Instance.userData.DailyBuckRemain ? true : false);
		}
	}
}
