// Stand-in for the Unity engine: Transform, the hierarchy and world/local placement (plain headless replacement, not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		Vector3 mPosition;
		Quaternion mRotation = Quaternion.identity;
		Vector3 mScale = Vector3.one;
		[NonSerialized] Transform mParent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return mPosition; } set { mPosition = value; } }
		public Quaternion localRotation { get { return mRotation; } set { mRotation = value; } }
		public Vector3 localScale { get { return mScale; } set { mScale = value; } }

		public Vector3 localEulerAngles
		{
			get { return mRotation.eulerAngles; }
			set { mRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return mParent == null ? mPosition : mParent.TransformPoint(mPosition); }
			set { mPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mRotation : mParent.rotation * mRotation; }
			set { mRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return mParent == null ? mScale : Vector3.Scale(mParent.lossyScale, mScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = mPosition + mRotation * Vector3.Scale(mScale, p);
			return mParent == null ? v : mParent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(mRotation) * ((mParent == null ? p : mParent.InverseTransformPoint(p)) - mPosition);
			return new Vector3(Div(v.x, mScale.x), Div(v.y, mScale.y), Div(v.z, mScale.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			if(relativeTo == Space.Self) mRotation = mRotation * Quaternion.Euler(eulerAngles);
			else rotation = Quaternion.Euler(eulerAngles) * rotation;
		}

		// Unity 4: setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if(p == mParent) return;
			for(Transform t = p; t != null; t = t.mParent)
			{
				if(t == this)
				{
					Debug.LogError("Can't make " + name + " a child of its own child");
					return;
				}
			}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			SetParentRaw(p);
			if(worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = mParent == null ? Vector3.one : mParent.lossyScale;
				mScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool now = go.activeInHierarchy;
			if(now && !was) Engine.Activate(go);
			else if(was && !now) Engine.Deactivate(go);
		}

		internal void SetParentRaw(Transform p)
		{
			if(mParent != null) mParent.children.Remove(this);
			mParent = p;
			if(p != null) p.children.Add(this);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while(t.mParent != null) t = t.mParent;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// A child by name, or a path of names "a/b", inactive children too.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach(string part in name.Split('/'))
			{
				Transform next = null;
				foreach(Transform c in t.children) if(c.name == part && !c.destroyed) { next = c; break; }
				if(next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
