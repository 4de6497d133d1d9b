using UnityEngine;

/// <summary>
/// Base of every screen and game object that DCObjectProvider starts by its objectType. A child
/// started for a parent answers through parentObject.message.
/// </summary>
public class DCObject : MonoBehaviour
{
	public DCObjectType objectType;
	public DCObject parentObject;
	public bool isStarted;
	
	public event DCHandler.Handler OnActionImpact;
	
	public virtual void startup()
	{
		gameObject.SetActive(true);
		isStarted = true;
	}
	
	public virtual void startup(object arg)
	{
		startup();
	}
	
	public virtual void startupForced()
	{
		gameObject.SetActive(true);
		isStarted = true;
	}
	
	public virtual void startupForced(object arg)
	{
		startupForced();
	}
	
	public virtual void quit()
	{
		isStarted = false;
		gameObject.SetActive(false);
	}
	
	public virtual void quitForced()
	{
		quit();
	}
	
	public virtual void message(DCMsgType msg)
	{
		message(msg, null);
	}
	
	public virtual void message(DCMsgType msg, object arg)
	{
	}
	
	/// <summary>
	/// Called by an animation event at the clip's impact point.
	/// </summary>
	public virtual void actionImpactAction()
	{
		if(OnActionImpact != null)
		{
			OnActionImpact();
		}
		message(DCMsgType.ActionImpact);
	}
	
	/// <summary>
	/// Called by an animation event at the end of the clip.
	/// </summary>
	public virtual void actionEndAction()
	{
	}
	
	public static void posSelect(GameObject obj, GameObject[] positions, int n)
	{
		obj.transform.position = positions[n].transform.position;
	}
	
	/// <summary>
	/// Only the n-th tab stays active.
	/// </summary>
	public static void tabSelect(GameObject[] tabs, int n)
	{
		for(int i = 0; i < tabs.Length; i++)
		{
			tabs[i].SetActive(i == n);
		}
	}
}
