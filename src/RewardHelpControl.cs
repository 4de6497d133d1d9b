/*
 * Plain help popup whose close button simply quits it.
 */
using UnityEngine;

public class RewardHelpControl : DCAnimSimpleObject
{
	public void buttonAct_close()
	{
		quit();
	}
}
