using UnityEngine;

/// <summary>
/// Menu background. A plain startup shows the title logo; startup(bool) hides it when given true.
/// </summary>
public class BackgroundControl : DCAnimSimpleObject
{
	public GameObject titleObject;
	
	public void hideTitle(bool isHide)
	{
		titleObject.SetActive(!isHide);
	}
	
	public override void startup(object arg)
	{
		hideTitle(arg is bool && (bool)arg);
		base.startup();
	}
	
	public override void startup()
	{
		hideTitle(false);
		base.startup();
	}
}
