using UnityEngine;
using System.Collections.Generic;

public class DCResourceManager
{
	static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// The prefab at a Resources path, loaded once.
	/// </summary>
	public static GameObject getObject(string path)
	{
		GameObject obj;
		if(cache.TryGetValue(path, out obj) && obj != null)
		{
			return obj;
		}
		obj = Resources.Load(path) as GameObject;
		cache[path] = obj;
		return obj;
	}
}
