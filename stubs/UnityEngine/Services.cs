// Stand-in for the Unity engine: Debug, Application, Screen, Input, GUILayout, audio, Resources, WWW and Social, set by the host (plain headless replacement, not Unity's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	// To stderr, so stdout stays for the host's own output.
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine("[log] " + Text(message)); }
		/// <summary>
		/// The context object is dropped here. Unity uses it to link the message to that object.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("[warning] " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Error.WriteLine("[error] " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }

		public static void LogException(Exception e)
		{
			LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application
	{
		public static int targetFrameRate = -1;

		// Always Android, never an editor platform.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// GAME_DATA_PATH, else ~/.shooting-gallery; the folder exists when asked for.
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if(string.IsNullOrEmpty(p))
				{
					string home = Environment.GetEnvironmentVariable("HOME");
					if(string.IsNullOrEmpty(home)) home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
					p = Path.Combine(home, ".shooting-gallery");
				}
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static void OpenURL(string url)
		{
			// This only prints the address. Unity hands it to the system to open.
			Console.WriteLine("[url] " + url);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		// Completes over the next frames; the scene is built when it is done.
		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			return Engine.BeginLoad(levelName);
		}

		// Built at the end of this frame.
		public static void LoadLevel(string levelName)
		{
			Engine.BeginLoad(levelName).progress = 0.9f;
		}
	}

	public static class Screen
	{
		static int w = 800, h = 1280;

		public static int width { get { return w; } }
		public static int height { get { return h; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The fullscreen flag is ignored in this stub.
			w = width;
			h = height;
		}
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278, Menu = 319 }

	// The host sets keys, mouse and tilt; key presses and button edges last the next frame only.
	public static class Input
	{
		static HashSet<string> pending = new HashSet<string>(), keys = new HashSet<string>();
		static bool[] held = new bool[3], downNext = new bool[3], upNext = new bool[3], down = new bool[3], up = new bool[3];
		static Vector3 mouse, tilt;

		public static void SetKeyDown(string name) { pending.Add(name.ToLowerInvariant()); }
		public static void SetMousePosition(Vector3 screenPos) { mouse = screenPos; }
		public static void SetAcceleration(Vector3 a) { tilt = a; }

		public static void SetMouseButton(int button, bool isHeld)
		{
			if(isHeld && !held[button]) downNext[button] = true;
			if(!isHeld && held[button]) upNext[button] = true;
			held[button] = isHeld;
		}

		public static bool GetKeyDown(string name) { return keys.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		/// <summary>
		/// This is the same as GetKeyDown here, so a key counts as held only in the one frame after
		/// the host sets it. Unity reports a key for as long as it is held down.
		/// </summary>
		public static bool GetKey(string name) { return GetKeyDown(name); }
		public static bool GetKey(KeyCode key) { return GetKeyDown(key); }

		static string Name(KeyCode key)
		{
			string n = key.ToString().ToLowerInvariant();
			return n.EndsWith("arrow") ? n.Substring(0, n.Length - 5) : n;
		}

		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		public static bool GetMouseButton(int button) { return held[button] || down[button]; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector3 acceleration { get { return tilt; } }
		/// <summary>
		/// No touches are ever reported in this stub.
		/// </summary>
		public static int touchCount { get { return 0; } }

		internal static void BeginFrame()
		{
			HashSet<string> k = keys;
			keys = pending;
			pending = k;
			pending.Clear();
			for(int i = 0; i < 3; i++)
			{
				down[i] = downNext[i];
				up[i] = upNext[i];
				downNext[i] = upNext[i] = false;
			}
		}

		internal static void EndFrame()
		{
			keys.Clear();
			for(int i = 0; i < 3; i++) down[i] = up[i] = false;
		}

		internal static void Reset()
		{
			EndFrame();
			pending.Clear();
			for(int i = 0; i < 3; i++) held[i] = downNext[i] = upNext[i] = false;
			mouse = tilt = Vector3.zero;
		}
	}

	public sealed class GUILayoutOption { }

	// Text in place of an immediate-mode GUI: what OnGUI drew, and buttons the host clicks by text.
	public static class GUILayout
	{
		static HashSet<string> clicked = new HashSet<string>(), clicks = new HashSet<string>();

		public static List<string> LastFrame = new List<string>();

		public static void Click(string text) { clicked.Add(text); }

		public static void Label(string text, params GUILayoutOption[] options)
		{
			LastFrame.Add("label: " + text);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			LastFrame.Add("button: " + text);
			return clicks.Remove(text);
		}

		internal static void BeginFrame()
		{
			LastFrame = new List<string>();
			clicks = clicked;
			clicked = new HashSet<string>();
		}

		internal static void Reset()
		{
			LastFrame = new List<string>();
			clicks.Clear();
			clicked.Clear();
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Nothing in this stub sets the length, so it stays 0, unlike Unity, where it is the
		/// clip's duration in seconds. As a result, a non-looping AudioSource stops at the first
		/// tick with a positive step after Play.
		/// </summary>
		public float length { get; private set; }
	}

	// No sound: a clip plays for its length (or until stopped when looping).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		[NonSerialized] float left;
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if(clip == null) return;
			playing = true;
			left = clip.length;
		}

		public void Stop()
		{
			playing = false;
		}

		internal void Tick(float dt)
		{
			if(!playing || loop) return;
			left -= dt;
			if(left < 0f) playing = false;
		}
	}

	public class TextAsset : Object
	{
		byte[] data;

		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] data) { this.data = data; }

		public byte[] bytes { get { return (byte[])data.Clone(); } }

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(data);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
	}

	// Text files shipped in <output>/Resources/; missing art is a blank placeholder GameObject, not in the scene.
	public static class Resources
	{
		static Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();
		static Dictionary<string, GameObject> blanks = new Dictionary<string, GameObject>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			TextAsset text;
			if(!texts.TryGetValue(path, out text))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
				string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*") : new string[0];
				texts[path] = text = found.Length > 0 ? new TextAsset(File.ReadAllBytes(found[0])) { name = Path.GetFileName(path) } : null;
			}
			if(text != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return text;
			if(!systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return null;
			GameObject blank;
			if(!blanks.TryGetValue(path, out blank) || blank == null) blanks[path] = blank = new GameObject(Path.GetFileName(path), false);
			return blank;
		}

		internal static void Reset()
		{
			texts.Clear();
			blanks.Clear();
		}
	}

	// A real HTTP GET in the background; hosts ending in ".example" go to GAME_SERVER (127.0.0.1:PORT),
	// and fail as offline when it is not set.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		byte[] data;
		string err;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			task = Task.Run(() => Fetch());
		}

		void Fetch()
		{
			try
			{
				Uri u = new Uri(url);
				if(u.Host.EndsWith(".example"))
				{
					string server = Environment.GetEnvironmentVariable("GAME_SERVER");
					if(string.IsNullOrEmpty(server))
					{
						err = "Could not resolve host: " + u.Host;
						return;
					}
					u = new Uri("http://" + server + u.PathAndQuery);
				}
				HttpResponseMessage r = client.GetAsync(u).GetAwaiter().GetResult();
				data = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
				if(!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch(Exception e)
			{
				err = (e.InnerException ?? e).Message;
			}
		}

		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? err : null; } }
		public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }

		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}

		// A coroutine waiting on the request waits for its answer (bounded by the client timeout),
		// so a run does not depend on how fast the frames are stepped.
		internal bool WaitDone()
		{
			task.Wait();
			return true;
		}
	}

	// Game Center sign-in stand-in: the machine's user; reports are kept and answered with success.
	public class LocalUser
	{
		public bool authenticated { get; private set; }
		public string id { get; private set; }
		public string userName { get; private set; }
		public bool underage { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			userName = Environment.UserName;
			id = userName + "@" + Environment.MachineName;
			authenticated = true;
			if(callback != null) callback(true);
		}
	}

	public static class Social
	{
		static LocalUser user = new LocalUser();

		public static Dictionary<string, double> Achievements = new Dictionary<string, double>();
		public static Dictionary<string, long> Scores = new Dictionary<string, long>();

		public static LocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			double old;
			Achievements[achievementID] = Achievements.TryGetValue(achievementID, out old) ? Math.Max(old, progress) : progress;
			if(callback != null) callback(true);
		}

		// The best score per leaderboard.
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long old;
			Scores[board] = Scores.TryGetValue(board, out old) ? Math.Max(old, score) : score;
			if(callback != null) callback(true);
		}

		public static void ShowAchievementsUI()
		{
			if(Achievements.Count == 0) Console.WriteLine("[achievements] none");
			foreach(KeyValuePair<string, double> a in Achievements) Console.WriteLine("[achievement] " + a.Key + ": " + a.Value + "%");
		}

		public static void ShowLeaderboardUI()
		{
			if(Scores.Count == 0) Console.WriteLine("[leaderboards] none");
			foreach(KeyValuePair<string, long> s in Scores) Console.WriteLine("[leaderboard] " + s.Key + ": " + s.Value);
		}

		internal static void Reset()
		{
			user = new LocalUser();
			Achievements.Clear();
			Scores.Clear();
		}
	}
}
