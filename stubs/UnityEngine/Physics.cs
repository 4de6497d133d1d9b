// Stand-in for the Unity engine: plain physics (moving rigidbodies, box colliders, enter messages, raycasts) and the camera (plain headless replacement, not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	// No gravity and no bounce: a non-kinematic body moves by its velocity each frame.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public float mass = 1f;
		public float maxAngularVelocity = 7f;
		Vector3 mAngular;

		public Vector3 angularVelocity
		{
			get { return mAngular; }
			set { mAngular = value.magnitude > maxAngularVelocity ? value.normalized * maxAngularVelocity : value; }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if(isKinematic) return;
			switch(mode)
			{
			case ForceMode.Force: velocity += force * Time.fixedDeltaTime / mass; break;
			case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
			case ForceMode.Impulse: velocity += force / mass; break;
			default: velocity += force; break;
			}
		}

		// Pushes away from the point, weaker with distance, nothing beyond the radius (0: no limit).
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - explosionPosition - Vector3.up * upwardsModifier;
			float dist = d.magnitude;
			if(explosionRadius > 0f && dist > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			AddForce((dist > 1e-5f ? d / dist : Vector3.up) * explosionForce * falloff, mode);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public Bounds bounds { get { return Physics.BoxBounds(transform, Center, Size); } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		/// <summary>
		/// Every Collider other than BoxCollider counts as a box of size one at its transform,
		/// whatever shape the real collider type has in Unity.
		/// </summary>
		internal virtual Vector3 Size { get { return Vector3.one; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}

	// 2D colliders overlap in x and y only.
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Bounds bounds { get { return Physics.BoxBounds(transform, Center, Size); } }
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return Vector3.one; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center;
		public Vector2 size = Vector2.one;
		public Vector2 offset { get { return center; } set { center = value; } }
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return new Vector3(size.x, size.y, 0f); } }
	}

	/// <summary>
	/// Holds only the other collider, its rigidbody and the relative velocity; Unity's Collision
	/// also carries the contact points.
	/// </summary>
	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public static class Physics
	{
		static HashSet<long> touching = new HashSet<long>();
		static Dictionary<Component, Bounds> last = new Dictionary<Component, Bounds>();

		internal static void Reset()
		{
			touching.Clear();
			last.Clear();
		}

		// A box in the transform's space, as a world axis-aligned box.
		internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 h = Vector3.Scale(size * 0.5f, t.lossyScale);
			Quaternion r = t.rotation;
			Vector3 a = r * new Vector3(h.x, 0f, 0f), b = r * new Vector3(0f, h.y, 0f), c = r * new Vector3(0f, 0f, h.z);
			Vector3 e = new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(c.x), Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(c.y), Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(c.z));
			return new Bounds(t.TransformPoint(center), e * 2f);
		}

		static bool Overlap(Bounds a, Bounds b, bool flat)
		{
			Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
			return aMin.x < bMax.x && aMax.x > bMin.x && aMin.y < bMax.y && aMax.y > bMin.y && (flat || (aMin.z < bMax.z && aMax.z > bMin.z));
		}

		// Moves the bodies (in sub-steps short enough that a fast body does not pass through a box)
		// and sends the enter messages for pairs that start to overlap while one of them moves.
		internal static void Step(float dt)
		{
			if(dt <= 0f) return;
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Component> cols = new List<Component>();
			foreach(GameObject go in Engine.objects)
			{
				if(!go.activeInHierarchy) continue;
				foreach(Component c in go.components)
				{
					if(c is Rigidbody && !((Rigidbody)c).isKinematic) bodies.Add((Rigidbody)c);
					else if(c is Collider || c is Collider2D) cols.Add(c);
				}
			}
			int n = 1;
			foreach(Rigidbody rb in bodies)
			{
				float travel = rb.velocity.magnitude * dt, half = float.MaxValue;
				foreach(Component c in cols)
				{
					if(c.go != rb.go) continue;
					Vector3 s = c is Collider ? ((Collider)c).bounds.extents : ((Collider2D)c).bounds.extents;
					half = Mathf.Min(half, Mathf.Max(0.01f, Mathf.Min(Mathf.Min(s.x, s.y), c is Collider ? s.z : s.x)));
				}
				if(half < float.MaxValue) n = Math.Max(n, Math.Min(200, Mathf.CeilToInt(travel / half)));
			}
			for(int i = 0; i < n; i++)
			{
				foreach(Rigidbody rb in bodies)
				{
					if(rb.destroyed || rb.isKinematic || !rb.go.activeInHierarchy) continue;
					rb.transform.position += rb.velocity * (dt / n);
					if(rb.angularVelocity != Vector3.zero) rb.transform.Rotate(rb.angularVelocity * (Mathf.Rad2Deg * dt / n), Space.World);
				}
				Contacts();
			}
		}

		// Only pairs with a moving or new collider are tested; the others keep their state.
		static void Contacts()
		{
			List<Component> cols = new List<Component>();
			List<Bounds> boxes = new List<Bounds>();
			List<bool> moving = new List<bool>(), test = new List<bool>();
			Dictionary<int, int> index = new Dictionary<int, int>();
			Dictionary<Component, Bounds> now = new Dictionary<Component, Bounds>();
			foreach(GameObject go in Engine.objects)
			{
				if(!go.activeInHierarchy) continue;
				foreach(Component c in go.components)
				{
					Collider c3 = c as Collider;
					Collider2D c2 = c as Collider2D;
					if((c3 == null || !c3.enabled) && (c2 == null || !c2.enabled)) continue;
					Bounds b = c3 != null ? c3.bounds : c2.bounds;
					Bounds was;
					bool known = last.TryGetValue(c, out was);
					Rigidbody rb = c.GetComponentInParent<Rigidbody>();
					index[c.id] = cols.Count;
					cols.Add(c);
					boxes.Add(b);
					moving.Add((rb != null && !rb.isKinematic) || (known && (was.center != b.center || was.extents != b.extents)));
					test.Add(!known || moving[moving.Count - 1]);
					now[c] = b;
				}
			}
			last = now;
			HashSet<long> still = new HashSet<long>();
			foreach(long key in touching)
			{
				int i, j;
				if(index.TryGetValue((int)(key >> 32), out i) && index.TryGetValue((int)key, out j) && !test[i] && !test[j]) still.Add(key);
			}
			List<int[]> enter = new List<int[]>();
			for(int i = 0; i < cols.Count; i++)
			{
				if(!test[i]) continue;
				for(int j = 0; j < cols.Count; j++)
				{
					bool flat = cols[i] is Collider2D;
					if(j == i || (test[j] && j < i) || flat != cols[j] is Collider2D || cols[i].go == cols[j].go || !Overlap(boxes[i], boxes[j], flat)) continue;
					int lo = Math.Min(cols[i].id, cols[j].id), hi = Math.Max(cols[i].id, cols[j].id);
					long key = ((long)lo << 32) | (uint)hi;
					still.Add(key);
					if(!touching.Contains(key) && (moving[i] || moving[j])) enter.Add(new[] { i, j });
				}
			}
			touching = still;
			// Only enter messages are sent, never Stay or Exit as in Unity, and colliding bodies
			// keep their velocity and can pass through each other.
			foreach(int[] p in enter)
			{
				Component a = cols[p[0]], b = cols[p[1]];
				if(a.destroyed || b.destroyed || !a.go.activeInHierarchy || !b.go.activeInHierarchy) continue;
				if(a is Collider2D)
				{
					if(!((Collider2D)a).isTrigger && !((Collider2D)b).isTrigger) continue;
					Engine.Send(a.go, "OnTriggerEnter2D", b, true);
					Engine.Send(b.go, "OnTriggerEnter2D", a, true);
				}
				else if(((Collider)a).isTrigger || ((Collider)b).isTrigger)
				{
					Engine.Send(a.go, "OnTriggerEnter", b, true);
					Engine.Send(b.go, "OnTriggerEnter", a, true);
				}
				else
				{
					Engine.Send(a.go, "OnCollisionEnter", Hit((Collider)a, (Collider)b), true);
					Engine.Send(b.go, "OnCollisionEnter", Hit((Collider)b, (Collider)a), true);
				}
			}
		}

		static Collision Hit(Collider self, Collider other)
		{
			Rigidbody mine = self.attachedRigidbody, theirs = other.attachedRigidbody;
			Vector3 v = (mine == null ? Vector3.zero : mine.velocity) - (theirs == null ? Vector3.zero : theirs.velocity);
			return new Collision { collider = other, rigidbody = theirs, relativeVelocity = v };
		}

		// Against the box colliders of active objects; the nearest hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = -1)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach(GameObject go in Engine.objects)
			{
				// With the default mask of -1, objects on the Ignore Raycast layer are hit too,
				// while Unity's default mask leaves that layer out.
				if(!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach(Component c in go.components)
				{
					Collider col = c as Collider;
					if(col == null || !col.enabled) continue;
					float t;
					Vector3 normal;
					// col.bounds is the world axis-aligned box, so a rotated box is also hit in
					// the corners its bounds add, while Unity tests the rotated box itself.
					if(Slab(ray, col.bounds, out t, out normal) && t <= distance && (!any || t < hitInfo.distance))
					{
						any = true;
						hitInfo = new RaycastHit { point = ray.GetPoint(t), normal = normal, distance = t, collider = col };
					}
				}
			}
			return any;
		}

		static bool Slab(Ray ray, Bounds b, out float t, out Vector3 normal)
		{
			float near = 0f, far = float.MaxValue;
			int axis = -1;
			Vector3 o = ray.origin, d = ray.direction, lo = b.min, hi = b.max;
			normal = Vector3.zero;
			t = 0f;
			for(int i = 0; i < 3; i++)
			{
				if(Mathf.Abs(d[i]) < 1e-8f)
				{
					if(o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if(t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if(t1 > near) { near = t1; axis = i; }
				far = Mathf.Min(far, t2);
				if(near > far) return false;
			}
			// A ray that starts inside the box hits at distance 0 with a zero normal here, while
			// Unity's raycast skips a collider that contains the ray's origin.
			t = near;
			if(axis >= 0) normal[axis] = -Mathf.Sign(d[axis]);
			return true;
		}
	}

	// Perspective (fieldOfView 60); screen points in pixels of Screen's size.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		/// <summary>
		/// Read-only and always the screen's ratio here, while Unity's Camera.aspect can also be
		/// set.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The enabled camera of an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach(GameObject go in Engine.objects)
				{
					if(go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if(c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// The camera-space point at depth z for a screen point.
		Vector3 View(Vector3 screen, float z)
		{
			float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
			float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector3(nx * h * aspect, ny * h, z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = transform.position + transform.rotation * View(position, nearClipPlane);
			Vector3 far = transform.position + transform.rotation * View(position, nearClipPlane + 1f);
			return new Ray(near, far - near);
		}

		// x, y in pixels, z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float hy = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * (Mathf.Abs(v.z) < 1e-6f ? 1e-6f : v.z), hx = hy * aspect;
			return new Vector3((v.x / hx + 1f) * 0.5f * Screen.width, (v.y / hy + 1f) * 0.5f * Screen.height, v.z);
		}
	}
}
