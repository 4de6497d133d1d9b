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
	
	DCGameStep loadingStep;
	
	/// <summary>
	/// Starts the loading screen; at its impact the loading screen closes, the game goes to step and
	/// this object quits. A second call before then is ignored.
	/// </summary>
	protected void goThroughLoading(DCGameStep step)
	{
		if(loadingStep != DCGameStep.DCDefault) return;
		loadingStep = step;
		DCObjectProvider.Instance.getObject(DCObjectType.loading).OnActionImpact += loadingImpact;
		DCObjectProvider.Instance.startupObject(DCObjectType.loading);
	}
	
	void loadingImpact()
	{
		DCObjectProvider.Instance.getObject(DCObjectType.loading).OnActionImpact -= loadingImpact;
		DCObjectProvider.Instance.quitObject(DCObjectType.loading);
		DCGameStep step = loadingStep;
		loadingStep = DCGameStep.DCDefault;
		GameControl.Instance.nextStep(step);
		quit();
	}
}
