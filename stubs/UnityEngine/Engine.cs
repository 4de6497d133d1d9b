// Stand-in for the Unity engine: the player loop, messages by name, coroutines, deferred destroys and scenes (plain headless replacement, not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<AsyncOperation> loads = new List<AsyncOperation>();

		public static bool QuitRequested;

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// Destroys every root object not kept by DontDestroyOnLoad, then builds the scene.
		public static void LoadScene(string name)
		{
			Action build;
			if(!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			foreach(GameObject go in Roots()) if(!go.keep) DestroyNow(go);
			build();
		}

		internal static AsyncOperation BeginLoad(string name)
		{
			AsyncOperation op = new AsyncOperation { scene = name };
			if(scenes.ContainsKey(name)) loads.Add(op);
			else
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered");
				op.isDone = true;
			}
			return op;
		}

		public static List<GameObject> Roots()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach(GameObject go in objects) if(go.transform.parent == null) roots.Add(go);
			return roots;
		}

		public static bool IsPrefab(GameObject go)
		{
			return !go.inScene;
		}

		public static void Reset()
		{
			foreach(GameObject go in Roots()) DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			doomed.Clear();
			loads.Clear();
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
			GUILayout.Reset();
			Physics.Reset();
			Social.Reset();
			Resources.Reset();
			AudioListener.volume = 1f;
		}

		// One frame of dt seconds.
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			DestroyDue();
			foreach(Component c in Live())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if(b == null || b.started || !b.enabled || b.destroyed || !b.go.activeInHierarchy) continue;
				b.started = true;
				Call(b, "Start");
			}
			Broadcast("Update");
			RunCoroutines(false);
			foreach(Component c in Live())
			{
				if(c.destroyed || !c.go.activeInHierarchy) continue;
				if(c is Animation) ((Animation)c).Tick(Time.deltaTime);
				else if(c is ParticleSystem) ((ParticleSystem)c).Tick(Time.deltaTime);
				else if(c is AudioSource) ((AudioSource)c).Tick(dt);
			}
			// Physics moves once per frame here, by the scaled frame time and after Update and the
			// coroutines, and no FixedUpdate message is sent; Unity steps physics in fixed steps
			// of fixedDeltaTime before Update and calls FixedUpdate for each step.
			Physics.Step(Time.deltaTime);
			Broadcast("LateUpdate");
			GUILayout.BeginFrame();
			// OnGUI runs once per frame here, while Unity calls it several times per frame: at
			// least once to lay out, once to repaint and again for each input event.
			Broadcast("OnGUI");
			RunCoroutines(true);
			DestroyDue();
			foreach(AsyncOperation op in loads.ToArray())
			{
				// Progress grows by a fixed 0.3 per frame, and the scene loads once it reaches
				// 0.85, so a load always takes the same number of frames; in Unity both follow the
				// real loading work.
				if(op.progress < 0.85f) op.progress += 0.3f;
				else
				{
					loads.Remove(op);
					LoadScene(op.scene);
					op.progress = 1f;
					op.isDone = true;
				}
			}
			Input.EndFrame();
		}

		// Components of active objects, a snapshot so scripts may add and destroy during the loop.
		static List<Component> Live()
		{
			List<Component> all = new List<Component>();
			foreach(GameObject go in objects.ToArray())
			{
				if(!go.activeInHierarchy) continue;
				foreach(Component c in go.components) if(c.awoken) all.Add(c);
			}
			return all;
		}

		static void Broadcast(string message)
		{
			foreach(Component c in Live())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if(b != null && b.started && b.enabled && !b.destroyed && b.go.activeInHierarchy) Call(b, message);
			}
		}

		internal static void Register(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		// Awake then OnEnable for a component on an active object.
		internal static void Wake(Component c)
		{
			if(!c.awoken)
			{
				c.awoken = true;
				c.OnWake();
			}
			Behaviour b = c as Behaviour;
			if(b != null && b.enabled && !c.destroyed && c.go.activeInHierarchy) SetLive(b, true);
		}

		internal static void SetLive(Behaviour b, bool on)
		{
			if(b.live == on) return;
			b.live = on;
			b.OnLive(on);
		}

		// The object became active in the hierarchy: Awake/OnEnable down the tree.
		internal static void Activate(GameObject go)
		{
			foreach(Component c in go.components.ToArray())
			{
				if(!go.activeInHierarchy) return;
				if(!c.destroyed) Wake(c);
			}
			foreach(Transform t in go.transform.children.ToArray()) if(t.gameObject.active && go.activeInHierarchy) Activate(t.gameObject);
		}

		// The object became inactive: OnDisable down the tree, its coroutines stop.
		internal static void Deactivate(GameObject go)
		{
			foreach(Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if(b != null) SetLive(b, false);
				foreach(Coroutine co in coroutines) if(co.owner == c) co.done = true;
			}
			foreach(Transform t in go.transform.children.ToArray()) if(t.gameObject.active) Deactivate(t.gameObject);
		}

		// ---- messages found by name, private methods too, as Unity does ----

		static Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		internal static MethodInfo[] FindAll(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if(!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if(!byName.TryGetValue(name, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for(Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				{
					foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if(m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
				}
				byName[name] = found = list.ToArray();
			}
			return found;
		}

		// The method that takes the value (when one is given) or none.
		internal static MethodInfo FindMethod(Type type, string name, object value, bool hasValue)
		{
			MethodInfo none = null;
			foreach(MethodInfo m in FindAll(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if(ps.Length == 0) { if(none == null) none = m; }
				else if(hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
			}
			return none;
		}

		internal static bool Call(object target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, null, false);
			if(m == null) return false;
			Invoke(target, m, null);
			return true;
		}

		// Exceptions are logged and the frame goes on; a message that returns IEnumerator runs as a coroutine.
		internal static void Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
				if(r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
			}
			catch(Exception e)
			{
				Debug.LogException(e);
			}
		}

		// SendMessage to every MonoBehaviour of the object, enabled or not; true when one had the method.
		internal static bool Send(GameObject go, string name, object value, bool hasValue)
		{
			bool any = false;
			foreach(Component c in go.components.ToArray())
			{
				if(!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, value, hasValue);
				if(m == null) continue;
				any = true;
				Invoke(c, m, new[] { value });
			}
			return any;
		}

		// ---- coroutines ----

		static void RunCoroutines(bool endOfFrame)
		{
			foreach(Coroutine co in coroutines.ToArray())
			{
				if(co.done) continue;
				if(co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if(endOfFrame ? co.wait is WaitForEndOfFrame : Ready(co)) Resume(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine co)
		{
			object w = co.wait;
			if(w is WaitForEndOfFrame) return false;
			if(Time.frameCount <= co.frame) return false;
			if(w is WaitForSeconds) return Time.time >= co.until;
			if(w is WWW) return ((WWW)w).WaitDone();
			if(w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if(w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		internal static void Resume(Coroutine co)
		{
			try
			{
				if(!co.routine.MoveNext())
				{
					co.done = true;
					return;
				}
			}
			catch(Exception e)
			{
				co.done = true;
				Debug.LogException(e);
				return;
			}
			co.wait = co.routine.Current;
			co.frame = Time.frameCount;
			if(co.wait is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)co.wait).seconds;
		}

		// ---- destroys, deferred to the end of the frame ----

		internal static void DestroyLater(Object o, float t)
		{
			doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		static void DestroyDue()
		{
			foreach(KeyValuePair<Object, float> d in doomed.ToArray())
			{
				if(d.Value > Time.time) continue;
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if(o.destroyed) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if(go != null)
			{
				if(go.activeInHierarchy) Deactivate(go);
				Kill(go);
				go.transform.SetParentRaw(null);
			}
			else if(c is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if(c != null)
			{
				if(c is Behaviour) SetLive((Behaviour)c, false);
				if(c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
				foreach(Coroutine co in coroutines) if(co.owner == c) co.done = true;
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			foreach(Component c in go.components.ToArray())
			{
				if(c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
				foreach(Coroutine co in coroutines) if(co.owner == c) co.done = true;
				c.destroyed = true;
			}
			foreach(Transform t in go.transform.children.ToArray()) Kill(t.gameObject);
			go.destroyed = true;
			objects.Remove(go);
		}
	}

	public static class Time
	{
		static float mScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float smoothDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		// The real clock since start, as in Unity; the others follow the host's frames.
		static System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return mScale; }
			set { mScale = Mathf.Max(0f, value); }
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			// smoothDeltaTime is the same as deltaTime here, while Unity smooths it over recent
			// frames, and deltaTime has no upper bound, while Unity caps it at
			// Time.maximumDeltaTime.
			deltaTime = smoothDeltaTime = dt * mScale;
			time += deltaTime;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
		}

		internal static void Reset()
		{
			time = deltaTime = smoothDeltaTime = unscaledTime = unscaledDeltaTime = 0f;
			clock.Restart();
			frameCount = 0;
			mScale = 1f;
		}
	}
}
