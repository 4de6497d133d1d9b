// Stand-in for the Unity engine: legacy Animation with named clips whose events reach the scripts (plain headless replacement, not Unity's code).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
		public float floatParameter;
		public string stringParameter;
		public Object objectReferenceParameter;
	}

	// No curves: a clip is a length and its events.
	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		List<AnimationEvent> mEvents = new List<AnimationEvent>();

		public AnimationEvent[] events
		{
			get { return mEvents.ToArray(); }
			set
			{
				mEvents = new List<AnimationEvent>(value);
				mEvents.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public void AddEvent(AnimationEvent e)
		{
			int i = mEvents.Count;
			while(i > 0 && mEvents[i - 1].time > e.time) i--;
			mEvents.Insert(i, e);
		}

		internal List<AnimationEvent> eventList { get { return mEvents; } }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public WrapMode wrapMode;
		internal bool fresh;

		// at least as long as its last event
		public float length
		{
			get
			{
				List<AnimationEvent> ev = clip.eventList;
				// Unlike Unity, whose state length is the clip's length alone, an event placed
				// past the clip's end stretches it here.
				return Mathf.Max(clip.length, ev.Count > 0 ? ev[ev.Count - 1].time : 0f);
			}
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<string> names = new List<string>();
		List<AnimationClip> clips = new List<AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> states;
		[NonSerialized] AnimationState current;
		[NonSerialized] List<AnimationState> queue = new List<AnimationState>();
		[NonSerialized] int version;

		public void AddClip(AnimationClip clip, string newName)
		{
			int i = names.IndexOf(newName);
			if(i >= 0) clips[i] = clip;
			else
			{
				names.Add(newName);
				clips.Add(clip);
			}
			if(states != null) states.Remove(newName);
		}

		public AnimationClip GetClip(string name)
		{
			int i = names.IndexOf(name);
			return i >= 0 ? clips[i] : null;
		}

		// A named clip, or the default clip by its own name.
		AnimationState State(string name)
		{
			if(states == null) states = new Dictionary<string, AnimationState>();
			AnimationState s;
			if(states.TryGetValue(name, out s)) return s;
			AnimationClip c = GetClip(name);
			if(c == null && clip != null && clip.name == name) c = clip;
			if(c == null) return null;
			s = new AnimationState { name = name, clip = c, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : wrapMode };
			states[name] = s;
			return s;
		}

		public AnimationState this[string name] { get { return State(name); } }

		public bool isPlaying { get { return current != null; } }

		public bool IsPlaying(string name)
		{
			return current != null && current.name == name;
		}

		public bool Play()
		{
			if(clip == null) return false;
			int i = clips.IndexOf(clip);
			return Play(i >= 0 ? names[i] : clip.name);
		}

		// Starts the clip from its beginning; false with a warning where there is no such clip.
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			// mode is ignored: only one clip plays at a time here, with no layers or blending as
			// in Unity.
			AnimationState s = State(name);
			if(s == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
				return false;
			}
			queue.Clear();
			Start(s);
			return true;
		}

		void Start(AnimationState s)
		{
			version++;
			current = s;
			s.time = 0f;
			s.fresh = true;
		}

		public AnimationState PlayQueued(string name, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = State(name);
			if(s == null)
			{
				Debug.LogWarning("The animation state " + name + " could not be queued because it couldn't be found!");
				return null;
			}
			if(queue == QueueMode.PlayNow || current == null)
			{
				this.queue.Clear();
				Start(s);
			}
			else this.queue.Add(s);
			return s;
		}

		public void Stop()
		{
			version++;
			if(current != null) current.time = 0f;
			current = null;
			queue.Clear();
		}

		internal override void OnLive(bool on)
		{
			if(!on) Stop();
			else if(playAutomatically && clip != null && current == null) Play();
		}

		// Advances the playing clip; each event whose time is passed is sent once.
		internal void Tick(float dt)
		{
			AnimationState s = current;
			if(s == null || !enabled) return;
			float len = s.length, from = s.time;
			bool first = s.fresh;
			s.fresh = false;
			s.time += dt * s.speed;
			int v = version;
			while(true)
			{
				if(!Fire(s, from, Mathf.Min(s.time, len), first, v)) return;
				if(s.time < len) return;
				// PingPong, Once and Clamp all end after one pass here. Unity would play a
				// PingPong clip back and forth.
				if(s.wrapMode == WrapMode.Loop && len > 0f)
				{
					s.time -= len;
					from = 0f;
					first = true;
					continue;
				}
				if(s.wrapMode == WrapMode.ClampForever)
				{
					s.time = len;
					return;
				}
				current = null;
				s.time = 0f;
				if(queue.Count > 0)
				{
					AnimationState next = queue[0];
					queue.RemoveAt(0);
					Start(next);
				}
				return;
			}
		}

		// false when an event's receiver stopped or restarted the animation
		bool Fire(AnimationState s, float from, float to, bool inclusive, int v)
		{
			foreach(AnimationEvent e in s.clip.eventList.ToArray())
			{
				if(e.time > to || (inclusive ? e.time < from : e.time <= from)) continue;
				Send(e);
				if(version != v || current != s || destroyed || !go.activeInHierarchy) return false;
			}
			return true;
		}

		// To every MonoBehaviour of the object, with the event's parameter when the method takes one.
		void Send(AnimationEvent e)
		{
			bool any = false;
			foreach(Component c in go.components.ToArray())
			{
				if(!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo best = null;
				object arg = null;
				foreach(MethodInfo m in Engine.FindAll(c.GetType(), e.functionName))
				{
					ParameterInfo[] ps = m.GetParameters();
					if(ps.Length == 0) { if(best == null) best = m; continue; }
					Type t = ps[0].ParameterType;
					object a = t == typeof(int) ? e.intParameter : t == typeof(float) ? e.floatParameter : t == typeof(string) ? e.stringParameter
						: t == typeof(AnimationEvent) ? e : typeof(Object).IsAssignableFrom(t) ? (object)e.objectReferenceParameter : null;
					if(a != null || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
					{
						best = m;
						arg = a;
						break;
					}
				}
				if(best == null) continue;
				any = true;
				Engine.Invoke(c, best, new[] { arg });
			}
			if(!any) Debug.LogError("'" + go.name + "' AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
		}
	}
}
