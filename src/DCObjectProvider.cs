using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the scene's DCObjects, found as the DCObject components under its own GameObject (active
/// or not), and starts or quits them by objectType.
/// </summary>
public class DCObjectProvider : MonoBehaviour
{
	static DCObjectProvider instance;
	List<DCObject> objects;
	
	public static DCObjectProvider Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(DCObjectProvider)) as DCObjectProvider;
			}
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		refresh();
	}
	
	public void refresh()
	{
		objects = new List<DCObject>();
		collect(transform);
	}
	
	void collect(Transform t)
	{
		foreach(Transform child in t)
		{
			DCObject obj = child.GetComponent<DCObject>();
			if(obj != null && obj.objectType != DCObjectType.DCDefault)
			{
				objects.Add(obj);
			}
			collect(child);
		}
	}
	
	DCObject find(DCObjectType type)
	{
		if(objects == null)
		{
			refresh();
		}
		foreach(DCObject obj in objects)
		{
			if(obj != null && obj.objectType == type)
			{
				return obj;
			}
		}
		return null;
	}
	
	/// <summary>
	/// The first object of that type, or null when the scene has none.
	/// </summary>
	public DCObject getObject(DCObjectType type)
	{
		DCObject obj = find(type);
		if(obj == null)
		{
			refresh();
			obj = find(type);
		}
		return obj;
	}
	
	/// <summary>
	/// An instance of that type not in use (inactive, or its behaviour disabled), else a copy of
	/// the first one, kept beside it.
	/// </summary>
	public DCObject getFreeObject(DCObjectType type)
	{
		DCObject first = getObject(type);
		if(first == null)
		{
			return null;
		}
		foreach(DCObject obj in objects)
		{
			if(obj != null && obj.objectType == type && (!obj.gameObject.activeSelf || !obj.enabled))
			{
				return obj;
			}
		}
		GameObject copy = Instantiate(first.gameObject) as GameObject;
		copy.transform.parent = first.transform.parent;
		DCObject copyObj = copy.GetComponent<DCObject>();
		objects.Add(copyObj);
		return copyObj;
	}
	
	/// <summary>
	/// getObject for the methods below: a type the scene lacks is reported and skipped.
	/// </summary>
	DCObject need(DCObjectType type)
	{
		DCObject obj = getObject(type);
		if(obj == null)
		{
			Debug.LogWarning("DCObjectProvider: no object of type " + type);
		}
		return obj;
	}
	
	public void startupObject(DCObjectType type)
	{
		DCObject obj = need(type);
		if(obj != null) obj.startup();
	}
	
	public void startupObject(DCObjectType type, object arg)
	{
		DCObject obj = need(type);
		if(obj != null) obj.startup(arg);
	}
	
	public void startupObjectToChild(DCObjectType type, object arg, DCObject parent)
	{
		DCObject obj = need(type);
		if(obj == null) return;
		obj.parentObject = parent;
		obj.startup(arg);
	}
	
	public void startupObjectForced(DCObjectType type)
	{
		DCObject obj = need(type);
		if(obj != null) obj.startupForced();
	}
	
	public void quitObject(DCObjectType type)
	{
		DCObject obj = need(type);
		if(obj != null) obj.quit();
	}
	
	/// <summary>
	/// Quits every object that is shown or started.
	/// </summary>
	public void quitAllActivedObject()
	{
		if(objects == null)
		{
			refresh();
		}
		foreach(DCObject obj in objects.ToArray())
		{
			if(obj != null && (obj.isStarted || obj.gameObject.activeSelf))
			{
				obj.quit();
			}
		}
	}
}
