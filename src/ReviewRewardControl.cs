/*
 * Review prompt: cancel increments isGameStart and closes. OK grants 10000 coins once, guarded by
 * the saved "reviewConfirm" flag, then opens an external review page and closes.
 */
using UnityEngine;

public class ReviewRewardControl : DCAnimSimpleObject
{
	public void buttonAct_cancel()
	{
		GameControl.Instance.isGameStart ++;
		quit();
	}
	public void buttonAct_OK()
	{
		UserData ud = GameControl.Instance.getUserData();
		if(!ud.isFlagList("reviewConfirm"))
		{
			GameControl.Instance.userData.CoinNum += 10000;
			GameControl.Instance.userData.flagList.Add("reviewConfirm");
			GameControl.Instance.saveUserData();
		}
		reviewAct();
		quit();
	}
	void reviewAct()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=kr.co.lanvomex.glasscrucher");
	}
}
