using UnityEngine;

/// <summary>
/// A panel that shows itself and plays its default clip on startup and hides on quit. When the
/// clip has an end event the object is a one-shot: actionEndAction ends it.
/// </summary>
public class DCAnimSimpleObject : DCObject
{
	public override void startup()
	{
		base.startup();
		if(animation != null && animation.clip != null)
		{
			animation.Play();
		}
	}
	
	public override void actionEndAction()
	{
		base.actionEndAction();
		if(isStarted)
		{
			quit();
		}
	}
}
