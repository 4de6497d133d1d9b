// Stand-in for the Unity engine: Object, Instantiate and the serializer's defaults (plain headless replacement, not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		string mName = "";
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal int id = ++nextId;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if(an || bn) return an == bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if(other == null) return IsNull(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if(!IsNull(obj)) Engine.DestroyLater(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if(target is Component) go = ((Component)target).gameObject;
			if(go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Cloner.Clone(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : copy is Component ? ((Component)copy).transform : null;
			if(t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Active objects of the scene only, as Unity does.
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach(GameObject go in Engine.objects.ToArray())
			{
				if(!go.activeInHierarchy) continue;
				if(type.IsInstanceOfType(go)) found.Add(go);
				foreach(Component c in go.components) if(type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found.ToArray();
		}

		internal Object ShallowCopy()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++nextId;
			o.destroyed = false;
			return o;
		}
	}

	// Object.Instantiate (a deep copy of a GameObject tree) and the serializer's default values.
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Skip = new object();

		internal static Object Clone(Object original)
		{
			if(original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : original as GameObject;
			if(src == null)
			{
				// MemberwiseClone makes the copy share every reference-type field, such as lists,
				// arrays and nested objects, with the original, while Unity's Instantiate of such
				// an asset copies the serialized data into new instances.
				Object o = original.ShallowCopy();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CopyNode(src, null, map, pairs);
			foreach(Component c in pairs) CopyFields(c, (Component)map[c], map);
			foreach(Component c in pairs) FillDefaults(map[c], 0);
			root.name = src.name + "(Clone)";
			if(src.transform.parent != null)
			{
				root.transform.localPosition = src.transform.position;
				root.transform.localRotation = src.transform.rotation;
				root.transform.localScale = src.transform.lossyScale;
			}
			root.active = src.activeSelf;
			if(root.activeInHierarchy) Engine.Activate(root);
			return comp != null ? (Object)map[comp] : root;
		}

		static GameObject CopyNode(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name, true);
			go.active = parent == null ? false : src.activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			if(parent != null) go.transform.SetParentRaw(parent);
			map[src] = go;
			foreach(Component c in src.components)
			{
				if(c.destroyed) continue;
				Component copy = c is Transform ? go.transform : go.Attach(c.GetType(), false);
				map[c] = copy;
				pairs.Add(c);
			}
			foreach(Transform child in src.transform.children.ToArray()) CopyNode(child.gameObject, go.transform, map, pairs);
			return go;
		}

		// Every field below Component (public and private) except [NonSerialized], delegates and
		// types Unity would not serialize; references into the copied tree point at the copies.
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for(Type t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(Fields))
				{
					if(f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					object v = CopyValue(f.GetValue(src), map);
					if(v != Skip) f.SetValue(dst, v);
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if(v == null) return null;
			object done;
			if(v is Object) return map.TryGetValue(v, out done) ? done : v;
			Type t = v.GetType();
			if(t.IsValueType || v is string) return v;
			if(map.TryGetValue(v, out done)) return done;
			if(v is Array)
			{
				Array a = (Array)v;
				if(a.Rank != 1) return Skip;
				Array b = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = b;
				for(int i = 0; i < a.Length; i++) b.SetValue(Element(a.GetValue(i), map), i);
				return b;
			}
			if(IsList(t))
			{
				IList l = (IList)Activator.CreateInstance(t);
				map[v] = l;
				foreach(object e in (IList)v) l.Add(Element(e, map));
				return l;
			}
			if(IsSerializableClass(t))
			{
				object c = New(t);
				if(c == null) return Skip;
				map[v] = c;
				CopyFields(v, c, map);
				return c;
			}
			return Skip;
		}

		static object Element(object e, Dictionary<object, object> map)
		{
			object v = CopyValue(e, map);
			return v == Skip ? e : v;
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : null;
		}

		// Like Unity's serializer: a public (or [SerializeField]) field of a string, array, List<> or
		// [Serializable] class type that is null gets an empty value, nested serializable objects too.
		internal static void FillDefaults(object o, int depth)
		{
			if(o == null || depth > 7) return;
			for(Type t = o.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach(FieldInfo f in t.GetFields(Fields))
				{
					if(f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					Type ft = f.FieldType;
					object v = f.GetValue(o);
					if(v == null)
					{
						if(ft == typeof(string)) v = "";
						else if(ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
						else if(IsList(ft) || IsSerializableClass(ft)) v = New(ft);
						if(v == null) continue;
						f.SetValue(o, v);
					}
					if(IsSerializableClass(v.GetType())) FillDefaults(v, depth + 1);
					else if(v is IList && !(v is Array && ((Array)v).Rank != 1)) FillElements((IList)v, depth + 1);
				}
			}
		}

		static void FillElements(IList list, int depth)
		{
			Type et = list is Array ? list.GetType().GetElementType() : list.GetType().GetGenericArguments()[0];
			if(!IsSerializableClass(et)) return;
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i] == null) list[i] = New(et);
				FillDefaults(list[i], depth);
			}
		}
	}
}
