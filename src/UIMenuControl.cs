using UnityEngine;

/// <summary>
/// Menus over GameControl.layer: popMenu opens a menu in a new layer over the current one (which
/// stays shown), appendMenu adds an object (the credit panel) to the top layer, outMenu closes the
/// top layer and starts the one below again, so it shows as it was (the credit panel back in it).
/// </summary>
public class UIMenuControl
{
	static void start(DCObject obj, object arg)
	{
		if(arg != null)
		{
			obj.startup(arg);
		}
		else
		{
			obj.startup();
		}
	}
	
	/// <summary>
	/// A menu already in the top layer is only started again with the new argument.
	/// </summary>
	public static void popMenu(DCObjectType type, object arg = null)
	{
		DCLayer layer = GameControl.Instance.layer;
		DCObject obj = DCObjectProvider.Instance.getObject(type);
		if(obj == null)
		{
			Debug.LogWarning("UIMenuControl: no object of type " + type);
			return;
		}
		if(!layer.isInTopLayer(type))
		{
			layer.pushLayer();
		}
		layer.addObjectType(type, arg);
		start(obj, arg);
	}
	
	public static void appendMenu(DCObjectType type, object arg)
	{
		DCObject obj = DCObjectProvider.Instance.getObject(type);
		if(obj == null)
		{
			Debug.LogWarning("UIMenuControl: no object of type " + type);
			return;
		}
		GameControl.Instance.layer.addObjectType(type, arg);
		start(obj, arg);
	}
	
	public static void outMenu()
	{
		DCLayer layer = GameControl.Instance.layer;
		layer.quitTopLayer();
		layer.removeTopLayer();
		layer.startTopLayer();
	}
}
