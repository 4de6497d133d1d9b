// Stand-in for the iTween animation plug-in: MoveTo / RotateTo tweens as components (plain replacement, not iTween's code).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeOutSine, easeInCirc }

	bool rotate;
	bool isLocal;
	float time;
	float elapsed;
	EaseType ease;
	Vector3 from;
	Vector3 path;
	Vector3 to;

	public static Hashtable Hash(params object[] args){
		Hashtable h = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args){
		bool local = Flag(args, "islocal");
		Vector3 p = local ? target.transform.localPosition : target.transform.position;
		Launch(target, args, false, local, p, args.Contains("position") ? (Vector3)args["position"] : Axes(args, p));
	}

	public static void RotateTo(GameObject target, Hashtable args){
		bool local = Flag(args, "islocal");
		Vector3 r = local ? target.transform.localEulerAngles : target.transform.eulerAngles;
		Launch(target, args, true, local, r, args.Contains("rotation") ? (Vector3)args["rotation"] : Axes(args, r));
	}

	// Removes every tween running on the object.
	public static void Stop(GameObject target){
		foreach(iTween t in target.GetComponents<iTween>()){
			t.enabled = false;
			Destroy(t);
		}
	}

	static bool Flag(Hashtable args, string key){
		return args.Contains(key) && (bool)args[key];
	}

	static Vector3 Axes(Hashtable args, Vector3 v){
		if(args.Contains("x")) v.x = Convert.ToSingle(args["x"]);
		if(args.Contains("y")) v.y = Convert.ToSingle(args["y"]);
		if(args.Contains("z")) v.z = Convert.ToSingle(args["z"]);
		return v;
	}

	// A new tween replaces a running one of the same kind on the object.
	static void Launch(GameObject target, Hashtable args, bool rotate, bool local, Vector3 from, Vector3 to){
		foreach(iTween old in target.GetComponents<iTween>()){
			if(old.rotate == rotate){
				old.enabled = false;
				Destroy(old);
			}
		}
		iTween t = target.AddComponent<iTween>();
		t.rotate = rotate;
		t.isLocal = local;
		t.from = from;
		t.to = to;
		t.path = to - from;
		t.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		// A missing easetype means linear here, while iTween defaults to easeOutExpo. Keys such as
		// delay or oncomplete are not read at all.
		t.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		if(rotate){
			// turns the short way round, as iTween does
			for(int i = 0; i < 3; i++) t.path[i] = Mathf.Repeat(t.path[i] + 180f, 360f) - 180f;
		}
	}

	static float Ease(EaseType e, float t){
		switch(e){
		case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
		case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
		default: return t;
		}
	}

	void Update(){
		elapsed += Time.deltaTime;
		float k = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Vector3 v = k >= 1f ? to : from + path * Ease(ease, k);
		if(rotate){
			if(isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
		}else{
			if(isLocal) transform.localPosition = v; else transform.position = v;
		}
		if(k >= 1f){
			enabled = false;
			Destroy(this);
		}
	}
}
