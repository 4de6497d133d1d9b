// Stand-in for the Unity engine: GameObject (plain headless replacement, not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal bool inScene;
		internal bool keep;
		internal List<Component> components = new List<Component>();
		Transform mTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach(Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			mTransform = (Transform)Attach(typeof(Transform), false);
			if(inScene) Engine.Register(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				for(Transform t = mTransform; t != null; t = t.parent) if(!t.gameObject.active) return false;
				return inScene && !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			// A destroyed object is left as it is and nothing is reported, while Unity throws a
			// MissingReferenceException when a destroyed GameObject is used.
			if(active == value || destroyed) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if(now && !was) Engine.Activate(this);
			else if(was && !now) Engine.Deactivate(this);
		}

		public bool CompareTag(string t)
		{
			// Any string is compared here, while Unity logs an error when the tag is not defined
			// in the tag manager.
			return tag == t;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			return Attach(type, true);
		}

		// Creates the component; with wake, Awake and OnEnable run now when the object is active.
		internal Component Attach(Type type, bool wake)
		{
			if(wake)
			{
				foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				{
					foreach(Type need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
						if(need != null && GetComponent(need) == null) Attach(need, true);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Cloner.FillDefaults(c, 0);
			if(wake && activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach(Component c in components) if(c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach(Component c in components) if(type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach(Component c in components) if(c is T && !c.destroyed) found.Add((T)(object)c);
			return found.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return Collect(type, false, false).ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			List<Component> all = Collect(type, true, includeInactive);
			return all.Count > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			foreach(Component c in Collect(typeof(T), true, includeInactive)) found.Add((T)(object)c);
			return found.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Collect(type, true, includeInactive).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for(Transform t = mTransform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if(c != null) return c;
			}
			return default(T);
		}

		// Depth first, this object first; inactive objects only when asked.
		List<Component> Collect(Type type, bool children, bool includeInactive, List<Component> into = null)
		{
			into = into ?? new List<Component>();
			if(!includeInactive && children && !activeInHierarchy) return into;
			foreach(Component c in components) if(type.IsInstanceOfType(c) && !c.destroyed) into.Add(c);
			if(children) foreach(Transform t in mTransform.children) t.gameObject.Collect(type, true, includeInactive, into);
			return into;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if(!Engine.Send(this, methodName, value, value != null) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active objects only; "a/b" finds child b of root a.
		public static GameObject Find(string name)
		{
			if(name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
				foreach(GameObject root in Engine.Roots())
				{
					if(root.name != parts[0]) continue;
					Transform t = root.transform.Find(parts[1]);
					if(t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach(GameObject go in Engine.objects) if(go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		// Unity 4 shortcuts
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}
}
