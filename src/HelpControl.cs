using UnityEngine;

/// <summary>
/// Help panel popped over the options; close returns to them.
/// </summary>
public class HelpControl : DCAnimSimpleObject
{
	public void buttonAct_close()
	{
		UIMenuControl.outMenu();
	}
}
