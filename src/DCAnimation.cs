using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Timed callbacks kept per GameObject and run in game time, so they hold while the time scale is
/// 0. They are driven by a hidden object made on first use; a callback whose object was destroyed
/// or hidden is dropped.
/// </summary>
public class DCAnimation : MonoBehaviour
{
	class Anim
	{
		public GameObject obj;
		public float duration;
		public float elapsed;
		public DCHandler.Handler end;
		// count animations only
		public DCHandler.CountHandler step;
		public int next;
		public int to;
		public int fired;
		public float interval;
	}
	
	// float sums of frame times may fall a hair short of a due time
	const float epsilon = 0.00001f;
	static DCAnimation driver;
	static List<Anim> anims = new List<Anim>();
	
	static void add(Anim a)
	{
		if(driver == null)
		{
			GameObject go = new GameObject("DCAnimation");
			DontDestroyOnLoad(go);
			driver = go.AddComponent<DCAnimation>();
			anims.Clear();
		}
		anims.Add(a);
	}
	
	/// <summary>
	/// Calls handler once seconds have passed.
	/// </summary>
	public static void addWaitAnim(GameObject obj, float seconds, DCHandler.Handler handler)
	{
		Anim a = new Anim();
		a.obj = obj;
		a.duration = seconds;
		a.end = handler;
		add(a);
	}
	
	/// <summary>
	/// Calls step with each count from start to end (both included), spread evenly so the last
	/// comes when seconds have passed, then endHandler (may be null). (0, x, 7, 1.6f) calls step 0
	/// to 7, one every 0.2 s; (1, x, 10, 10f) calls step 1 to 10, one a second. x is not used.
	/// </summary>
	public static void addCountAnim(GameObject obj, int start, int x, int end, float seconds, DCHandler.CountHandler step, DCHandler.Handler endHandler)
	{
		Anim a = new Anim();
		a.obj = obj;
		a.duration = seconds;
		a.step = step;
		a.next = start;
		a.to = end;
		a.interval = (end >= start) ? seconds / (end - start + 1) : 0f;
		a.end = endHandler;
		add(a);
	}
	
	public static void removeAnimation(GameObject obj)
	{
		anims.RemoveAll(a => a.obj == obj);
	}
	
	/// <summary>
	/// The longest time left of the object's wait animations, 0 when it has none.
	/// </summary>
	public static float getWaitAnimsRemainDuration(GameObject obj)
	{
		float remain = 0f;
		foreach(Anim a in anims)
		{
			if(a.obj == obj && a.step == null && a.duration - a.elapsed > remain)
			{
				remain = a.duration - a.elapsed;
			}
		}
		return remain;
	}
	
	static bool alive(Anim a)
	{
		return a.obj != null && a.obj.activeInHierarchy && anims.Contains(a);
	}
	
	void Update()
	{
		float dt = Time.deltaTime;
		foreach(Anim a in anims.ToArray())
		{
			if(!alive(a))
			{
				anims.Remove(a);
				continue;
			}
			a.elapsed += dt;
			if(a.step != null)
			{
				while(a.next <= a.to && a.elapsed >= a.interval * (a.fired + 1) - epsilon)
				{
					a.fired++;
					a.next++;
					a.step(a.next - 1);
					if(!alive(a))
					{
						break;
					}
				}
			}
			if(alive(a) && a.elapsed >= a.duration - epsilon && (a.step == null || a.next > a.to))
			{
				anims.Remove(a);
				if(a.end != null)
				{
					a.end();
				}
			}
		}
	}
}
