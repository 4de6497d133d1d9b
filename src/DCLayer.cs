using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A stack of screen layers (GameControl.layer). Each layer lists object types with the argument
/// each was started with, so the layer can be started again as it was.
/// </summary>
public class DCLayer
{
	public class Entry
	{
		public DCObjectType objectType;
		public object arg;
	}
	
	List<List<Entry>> layers = new List<List<Entry>>();
	
	List<Entry> topLayer()
	{
		if(layers.Count == 0)
		{
			pushLayer();
		}
		return layers[layers.Count - 1];
	}
	
	public void pushLayer()
	{
		layers.Add(new List<Entry>());
	}
	
	public bool isInTopLayer(DCObjectType type)
	{
		return layers.Count > 0 && find(layers[layers.Count - 1], type) != null;
	}
	
	Entry find(List<Entry> layer, DCObjectType type)
	{
		foreach(Entry e in layer)
		{
			if(e.objectType == type)
			{
				return e;
			}
		}
		return null;
	}
	
	public void addObjectType(DCObjectType type)
	{
		addObjectType(type, null);
	}
	
	/// <summary>
	/// Adds the type to the top layer (a first layer is made when there is none); a type already
	/// there only takes the new argument.
	/// </summary>
	public void addObjectType(DCObjectType type, object arg)
	{
		List<Entry> layer = topLayer();
		Entry e = find(layer, type);
		if(e == null)
		{
			e = new Entry();
			e.objectType = type;
			layer.Add(e);
		}
		e.arg = arg;
	}
	
	static void quitEntries(List<Entry> layer)
	{
		foreach(Entry e in layer.ToArray())
		{
			DCObject obj = DCObjectProvider.Instance.getObject(e.objectType);
			if(obj == null || !(obj.isStarted || obj.gameObject.activeSelf))
			{
				continue;
			}
			obj.quit();
		}
	}
	
	public void quitTopLayer()
	{
		if(layers.Count > 0)
		{
			quitEntries(layers[layers.Count - 1]);
		}
	}
	
	public void removeTopLayer()
	{
		if(layers.Count > 0)
		{
			layers.RemoveAt(layers.Count - 1);
		}
	}
	
	/// <summary>
	/// Starts each object of the top layer again, with the argument it was started with.
	/// </summary>
	public void startTopLayer()
	{
		if(layers.Count == 0)
		{
			return;
		}
		foreach(Entry e in layers[layers.Count - 1].ToArray())
		{
			DCObject obj = DCObjectProvider.Instance.getObject(e.objectType);
			if(obj == null)
			{
				continue;
			}
			if(e.arg != null)
			{
				obj.startup(e.arg);
			}
			else
			{
				obj.startup();
			}
		}
	}
	
	public void quitAllContents()
	{
		for(int i = layers.Count - 1; i >= 0; i--)
		{
			quitEntries(layers[i]);
		}
	}
	
	public void removeAllContents()
	{
		layers.Clear();
	}
}
