// Unity's part as a console host: runs the player loop at a fixed step and passes typed commands to the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

/// <summary>
/// Drives the game from typed commands. Run hands each input line to Execute, which splits it into
/// words and turns the first word into engine frames, simulated input, reflection calls on scene
/// components, or a text dump of the screen. Every simulated frame goes through Frame, which steps
/// the engine by a fixed game time and then sleeps briefly in real time, so Wait and Settle simply
/// count frames. Objects are located by Find, either as the started provider object of a
/// DCObjectType or as an active GameObject by name, and Tap and Set reach that object's behaviours
/// through Convert. A failing command prints one error line and the loop goes on.
/// </summary>
public class Player
{
	/// <summary>
	/// Game time per frame, so Wait and Settle count in steps of 1/30 s: one second of waiting is
	/// 30 frames.
	/// </summary>
	public const float FrameTime = 1f / 30f;
	// real milliseconds slept each frame, so that a web reply (real time) can come in while game time runs
	public int FrameSleepMs = 1;
	/// <summary>
	/// Destination for show and error text; Run replaces it with the writer it is given.
	/// </summary>
	public TextWriter Output = Console.Out;

	/// <summary>
	/// Numbers are parsed and printed with the invariant culture, so 0.5 is read and written with a
	/// point whatever the machine's locale.
	/// </summary>
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;
	/// <summary>
	/// Instance members of any visibility, so Tap and Set can reach private handlers and fields.
	/// </summary>
	const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
	/// <summary>
	/// Public method name prefixes that Dump lists as a component's buttons.
	/// </summary>
	static readonly string[] buttonPrefixes = { "buttonAct_", "tabAct_", "button_", "ButtonAct_" };
	// methods the scene's widgets call that don't carry a button name
	static readonly Dictionary<string, string> extraButtons = new Dictionary<string, string>
	{
		{ "LoadingPageControl", "retryCheck" }, { "OptionControl", "updateSensitive" },
		{ "gameCenterConroller", "AchievementsInterval,ReportScore,ShowAchievements,ShowLeaderboard" }, { "RoundBoxRecieve", "actionImpactAction" },
		{ "DummyPlayControl", "OnGameWin" }
	};

	/// <summary>
	/// One simulated frame: the engine advances by FrameTime, then, if FrameSleepMs is positive,
	/// the thread sleeps that many real milliseconds; setting it to 0 runs frames back to back.
	/// </summary>
	public void Frame()
	{
		Engine.Step(FrameTime);
		if(FrameSleepMs > 0) Thread.Sleep(FrameSleepMs);
	}

	public void Wait(float seconds)
	{
		// The 0.0001 slack absorbs float drift from summing FrameTime, so a one-second wait runs
		// 30 frames and not 31. A zero or negative time runs no frame, and a quit request stops
		// the loop early.
		for(float t = 0; t < seconds - 0.0001f && !Engine.QuitRequested; t += FrameTime) Frame();
	}

	// runs the start until the title menu is up or the loading page shows its update notice
	public bool Settle(float maxSeconds = 20f)
	{
		// Settled is checked after each frame, so at least one frame runs; false comes back when
		// maxSeconds pass first (600 frames at the default 20 s) or a quit is requested.
		for(float t = 0; t < maxSeconds && !Engine.QuitRequested; t += FrameTime)
		{
			Frame();
			if(Settled()) return true;
		}
		return false;
	}

	public static bool Settled()
	{
		// Either end counts: a visible update notice on the loading page, or a started and active
		// title menu among the provider's objects.
		if(Scenes.UpdateNotice != null && Scenes.UpdateNotice.activeInHierarchy) return true;
		return Started(DCObjectType.titleMenu) != null;
	}

	/// <summary>
	/// Each line is executed completely, including all its frames, before the next one is read;
	/// reading ends at end of input or on a quit request.
	/// </summary>
	public void Run(TextReader input, TextWriter output)
	{
		Output = output;
		string line;
		while(!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			Execute(line);
		}
	}

	public void Execute(string line)
	{
		// A null separator array splits on any whitespace, and empty entries are dropped, so runs
		// of spaces or tabs don't produce empty words.
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with # return here, before the flush, so
		// they print nothing.
		if(words.Length == 0 || words[0].StartsWith("#")) return;
		try
		{
			switch(words[0])
			{
			case "wait": Wait(FloatArg(words, 1)); break;
			// Everything after the method name is passed on as arguments, then one frame runs so
			// the call's effects are visible to the next command.
			case "tap": Tap(Arg(words, 1), Arg(words, 2), words.Skip(3).ToArray()); Frame(); break;
			// One frame runs with the key down so scripts that poll input during that frame see
			// it.
			case "key": Input.SetKeyDown(Arg(words, 1)); Frame(); break;
			// The press is held for one frame and released in the next, so scripts see the button
			// down and up in separate frames.
			case "touch":
				Input.SetMousePosition(new Vector3(FloatArg(words, 1), FloatArg(words, 2), 0));
				Input.SetMouseButton(0, true);
				Frame();
				Input.SetMouseButton(0, false);
				Frame();
				break;
			// Press at the first point for one frame, move in five equal steps to the second with
			// one frame each, then release: seven frames in all. From (0,0) to (100,50) the
			// pointer passes (20,10), (40,20) and so on up to (100,50).
			case "drag":
				Vector3 p1 = new Vector3(FloatArg(words, 1), FloatArg(words, 2), 0), p2 = new Vector3(FloatArg(words, 3), FloatArg(words, 4), 0);
				Input.SetMousePosition(p1);
				Input.SetMouseButton(0, true);
				Frame();
				for(int i = 1; i <= 5; i++)
				{
					Input.SetMousePosition(Vector3.Lerp(p1, p2, i / 5f));
					Frame();
				}
				Input.SetMouseButton(0, false);
				Frame();
				break;
			// No frame runs here; a missing third value is 0.
			case "tilt": Input.SetAcceleration(new Vector3(FloatArg(words, 1), FloatArg(words, 2), words.Length > 3 ? FloatArg(words, 3) : 0)); break;
			// Words after the field name are joined again with single spaces, so a text value may
			// contain spaces, though runs of spaces shrink to one.
			case "set": Set(Arg(words, 1), Arg(words, 2), string.Join(" ", words.Skip(3))); break;
			// Takes the trimmed line after its first five characters, the command word, so the
			// button text keeps its own inner spacing.
			case "click": GUILayout.Click(line.Trim().Substring(5).Trim()); Frame(); break;
			// The engine is reset before the named scene is loaded, then one frame runs.
			case "scene": Engine.Reset(); Engine.LoadScene(Arg(words, 1)); Frame(); break;
			case "show": Output.Write(Show()); break;
			default: throw new Exception("unknown command " + words[0]);
			}
		}
		catch(Exception e)
		{
			while(e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			// Reflection wraps the game's own exception in TargetInvocationException, so the line
			// above unwraps to the innermost one. A plain Exception, like those thrown here,
			// prints only its message; other types get their name first, e.g. error:
			// FormatException: followed by the message.
			Output.WriteLine("error: " + (e.GetType() == typeof(Exception) ? "" : e.GetType().Name + ": ") + e.Message);
		}
		// Flushed after every command, errors included, so a reader on the other end of a pipe
		// gets the reply before sending the next line.
		Output.Flush();
	}

	static string Arg(string[] words, int i)
	{
		// The command itself is index 0, so missing argument 2 of tap means the method name is
		// absent.
		if(i >= words.Length) throw new Exception("missing argument " + i + " of " + words[0]);
		return words[i];
	}

	static float FloatArg(string[] words, int i)
	{
		// A malformed number throws FormatException, which Execute reports as an error line.
		return float.Parse(Arg(words, i), inv);
	}

	// the provider's started object of that type, else null
	public static DCObject Started(DCObjectType type)
	{
		// The first match in the provider's child order wins; an object must be both started and
		// active in the hierarchy.
		return ProviderObjects().FirstOrDefault(o => o.objectType == type && o.isStarted && o.gameObject.activeInHierarchy);
	}

	static IEnumerable<DCObject> ProviderObjects()
	{
		// The provider recorded by the scene build is preferred, then the provider's Instance;
		// with neither, the sequence is empty and Started returns null.
		DCObjectProvider p = Scenes.Provider != null ? Scenes.Provider : DCObjectProvider.Instance;
		if(p == null) return Enumerable.Empty<DCObject>();
		// Only direct children of the provider are looked at, and children without a DCObject are
		// dropped.
		return p.transform.Cast<Transform>().Select(t => t.GetComponent<DCObject>()).Where(o => o != null);
	}

	static IEnumerable<Transform> Walk(Transform t)
	{
		// Depth-first, parent before its children; inactive objects are included, so callers
		// filter them.
		yield return t;
		foreach(Transform c in t)
		{
			foreach(Transform d in Walk(c)) yield return d;
		}
	}

	// OBJECT: a DCObjectType name (its started object) or the name of an active GameObject
	public static GameObject Find(string name)
	{
		DCObjectType type;
		// Enum.TryParse also accepts numeric strings, so names starting with a digit skip the type
		// lookup. A type whose object is not started falls through to the name search.
		if(Enum.TryParse(name, out type) && !char.IsDigit(name[0]))
		{
			DCObject o = Started(type);
			if(o != null) return o.gameObject;
		}
		// The first active object with exactly that name wins, searching each root's tree in
		// depth-first order.
		Transform found = Engine.Roots().SelectMany(r => Walk(r.transform)).FirstOrDefault(t => t.name == name && t.gameObject.activeInHierarchy);
		if(found == null) throw new Exception("no object " + name + " on screen");
		return found.gameObject;
	}

	static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
	{
		// Null components are skipped.
		return go.GetComponents<MonoBehaviour>().Where(b => b != null);
	}

	// METHOD by reflection (public or not), the ARGs converted to its parameters (one string parameter takes them all)
	public static object Tap(string obj, string method, params string[] args)
	{
		GameObject go = Find(obj);
		foreach(MonoBehaviour b in Behaviours(go))
		{
			// Methods are tried per behaviour in component order and per overload in reflection
			// order; the first whose parameters fit the argument count is invoked and its result
			// returned.
			foreach(MethodInfo m in b.GetType().GetMethods(any).Where(x => x.Name == method))
			{
				ParameterInfo[] ps = m.GetParameters();
				string[] given = args;
				// A single string parameter gets all arguments joined by spaces: tap OBJ M a b
				// passes a b.
				if(ps.Length == 1 && ps[0].ParameterType == typeof(string) && args.Length > 1) given = new[] { string.Join(" ", args) };
				// An overload is skipped when there are more arguments than parameters, or when a
				// parameter beyond the given ones has no default.
				if(given.Length > ps.Length || ps.Skip(given.Length).Any(p => !p.IsOptional)) continue;
				// Given arguments are converted to the parameter types; the remaining parameters
				// take their declared defaults.
				object[] values = ps.Select((p, i) => i < given.Length ? Convert(given[i], p.ParameterType) : p.DefaultValue).ToArray();
				return m.Invoke(b, values);
			}
		}
		// Also reached when the method exists but no overload fits the count; a failed conversion
		// throws out of Convert instead.
		throw new Exception("no method " + method + " taking " + args.Length + " argument(s) on " + obj);
	}

	public static void Set(string obj, string field, string value)
	{
		GameObject go = Find(obj);
		foreach(MonoBehaviour b in Behaviours(go))
		{
			FieldInfo f = b.GetType().GetField(field, any);
			// A property is looked up only when no field has that name, and a read-only property
			// sends the search on to the next behaviour.
			PropertyInfo p = f == null ? b.GetType().GetProperty(field, any) : null;
			if(f == null && (p == null || !p.CanWrite)) continue;
			Type t = f != null ? f.FieldType : p.PropertyType;
			// Only fields are read, so when a field holds a slider or label, the widget's value or
			// text is changed rather than the reference being replaced.
			object cur = f != null ? f.GetValue(b) : null;
			if(cur is UISlider) ((UISlider)cur).value = float.Parse(value, inv);
			else if(cur is UILabel) ((UILabel)cur).text = value;
			else if(f != null) f.SetValue(b, Convert(value, t));
			else p.SetValue(b, Convert(value, t));
			// Stops at the first behaviour that has the member.
			return;
		}
		throw new Exception("no field " + field + " on " + obj);
	}

	static object Convert(string s, Type t)
	{
		// Strings and object take the text as is; enums parse by name or number; GameObject and
		// component parameters are resolved with Find, so an object's name can be passed; anything
		// else goes through ChangeType, e.g. 3 to int or true to bool.
		if(t == typeof(string) || t == typeof(object)) return s;
		if(t.IsEnum) return Enum.Parse(t, s);
		if(t == typeof(GameObject)) return Find(s);
		if(typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t);
		return System.Convert.ChangeType(s, t, inv);
	}

	// the screen as text
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		GameControl gc = Scenes.Game;
		// Header line: game time with two decimals and, when a GameControl exists, its game step.
		sb.AppendFormat(inv, "--- {0:0.00} s{1}\n", Time.time, gc != null ? " " + gc.gameStep : "");
		DCObjectProvider prov = Scenes.Provider;
		List<string> targets = new List<string>();
		int listed = 0;
		foreach(GameObject root in Engine.Roots())
		{
			if(root == null || !root.activeInHierarchy) continue;
			// The provider's root is not dumped as a tree: each listed object is shown under its
			// class name, and targets are gathered into one line instead.
			if(prov != null && root == prov.gameObject)
			{
				foreach(DCObject o in ProviderObjects())
				{
					// fragments fly while enabled (they never count as started)
					if((!o.isStarted && !(o is FragmentControl)) || !o.enabled || !o.gameObject.activeInHierarchy) continue;
					if(o is TargetControl) targets.Add(Target((TargetControl)o));
					else Dump(o.gameObject, 0, o.GetType().Name, sb, false);
				}
			}
			else if(!Extras.ListObjects) Dump(root, 0, null, sb, false);
			else if(listed++ < 12) Dump(root, 0, null, sb, true);
		}
		// With Extras.ListObjects on, at most 12 other roots are dumped briefly and the rest only
		// counted: 15 roots print 12 entries and a line saying 3 more objects.
		if(listed > 12) sb.AppendLine("... " + (listed - 12) + " more objects");
		if(targets.Count > 0) sb.Append("targets: ").AppendLine(string.Join("  ", targets));
		// The GUI texts of the last frame, if any, close the dump.
		if(GUILayout.LastFrame.Count > 0) sb.Append("gui: ").AppendLine(string.Join(" | ", GUILayout.LastFrame));
		return sb.ToString();
	}

	static string Pos(Vector3 world)
	{
		// Screen coordinates from the main camera, rounded to whole pixels.
		Vector3 s = Camera.main.WorldToScreenPoint(world);
		return string.Format(inv, "({0:0},{1:0})", s.x, s.y);
	}

	static string Target(TargetControl t)
	{
		string s = t.objectType + " " + Pos(t.transform.position);
		bottleControl b = t as bottleControl;
		// Bottles also report their bull's-eye's screen position when they have one.
		if(b != null && b.bullsEyeControl != null) s += " eye " + Pos(b.bullsEyeControl.transform.position);
		return s;
	}

	static string Brief(GameObject go)
	{
		Transform t = go.transform;
		// One line per object: name, component types other than Transform, and position to two
		// decimals; rotation, mesh vertex count, a disabled renderer and skinned-mesh bounds are
		// added only when present.
		string s = string.Format(inv, "{0} [{1}] at ({2:0.##},{3:0.##},{4:0.##})", go.name,
			string.Join(",", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name)), t.position.x, t.position.y, t.position.z);
		if(t.eulerAngles != Vector3.zero) s += string.Format(inv, " rot ({0:0.#},{1:0.#},{2:0.#})", t.eulerAngles.x, t.eulerAngles.y, t.eulerAngles.z);
		MeshFilter mf = go.GetComponent<MeshFilter>();
		if(mf != null && mf.sharedMesh != null) s += " mesh " + mf.sharedMesh.vertices.Length + " vertices";
		Renderer r = go.GetComponent<Renderer>();
		if(r != null && !r.enabled) s += " hidden";
		SkinnedMeshRenderer smr = r as SkinnedMeshRenderer;
		if(smr != null) s += string.Format(inv, " bounds center ({0:0.##},{1:0.##},{2:0.##}) size ({3:0.##},{4:0.##},{5:0.##})",
			smr.localBounds.center.x, smr.localBounds.center.y, smr.localBounds.center.z, smr.localBounds.size.x, smr.localBounds.size.y, smr.localBounds.size.z);
		return s;
	}

	/// <summary>
	/// Fields whose names mention placement (anchor, pos, point, area, cam, any letter case) are
	/// left out of the shown list.
	/// </summary>
	static readonly Regex place = new Regex("anchor|pos|point|area|cam", RegexOptions.IgnoreCase);

	// the plain objects the component switches on and off (its GameObject fields) that are shown
	static IEnumerable<string> Shown(object o, string prefix)
	{
		// Only public instance fields are examined.
		foreach(FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if(place.IsMatch(f.Name)) continue;
			object v = f.GetValue(o);
			// A GameObject field counts when On holds, except a field holding the component's own
			// object.
			if(v is GameObject && On((GameObject)v) && !(o is Component && ((Component)o).gameObject == (GameObject)v)) yield return prefix + f.Name;
			GameObject[] objects = v as GameObject[];
			// Arrays list the indexes of their shown elements, e.g. slots[0,2].
			if(objects != null && objects.Any(On)) yield return prefix + f.Name + "[" + string.Join(",", Enumerable.Range(0, objects.Length).Where(i => On(objects[i]))) + "]";
			Array arr = v as Array;
			// Arrays of serializable reference classes are descended into, giving names such as
			// field[1].inner; GameObject arrays and value-type arrays are not.
			if(arr == null || objects != null || !f.FieldType.GetElementType().IsDefined(typeof(SerializableAttribute), false) || f.FieldType.GetElementType().IsValueType) continue;
			for(int i = 0; i < arr.Length; i++)
			{
				if(arr.GetValue(i) != null) foreach(string s in Shown(arr.GetValue(i), prefix + f.Name + "[" + i + "].")) yield return s;
			}
		}
	}

	static bool On(GameObject g)
	{
		ClipVisibility v = g == null ? null : g.GetComponent<ClipVisibility>();
		// Shown means present, active in the hierarchy, carrying no UIWidget and not hidden by a
		// clip.
		return g != null && g.activeInHierarchy && g.GetComponent<UIWidget>() == null && (v == null || !v.hidden);
	}

	/// <summary>
	/// Strips six-digit colour codes, the [-] closer and [s] or [/s] from label text before it is
	/// printed.
	/// </summary>
	static readonly Regex markup = new Regex(@"\[([0-9a-fA-F]{6}|-|/?s)\]");

	// one object's visible texts, sprites, sliders and buttons, children indented under it; false when it shows nothing
	static bool Dump(GameObject go, int depth, string header, StringBuilder sb, bool brief)
	{
		List<string> items = new List<string>();
		foreach(Component c in go.GetComponents<Component>())
		{
			// Empty labels add nothing; line breaks in a label are printed as a slash between
			// spaces.
			if(c is UILabel && string.IsNullOrEmpty(((UILabel)c).text)) continue;
			if(c is UILabel) items.Add("\"" + markup.Replace(((UILabel)c).text ?? "", "").Replace("\n", " / ") + "\"");
			else if(c is UISprite)
			{
				UISprite s = (UISprite)c;
				if(!string.IsNullOrEmpty(s.spriteName) || s.fillAmount < 1) items.Add(string.Format(inv, "sprite {0}{1}", s.spriteName, s.fillAmount < 1 ? string.Format(inv, " fill {0:0.##}", s.fillAmount) : ""));
			}
			else if(c is UISlider) items.Add(string.Format(inv, "slider {0:0.##}", ((UISlider)c).value));
			else if(c is UIButton && !((UIButton)c).isEnabled) items.Add("button disabled");
			// Each script that is not a widget lists its public methods with a button prefix plus
			// any extra names given for its class, then its shown fields.
			if(c is MonoBehaviour && !(c is UIWidget))
			{
				string extra;
				IEnumerable<string> names = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
					.Where(m => buttonPrefixes.Any(p => m.Name.StartsWith(p))).Select(m => m.Name);
				if(extraButtons.TryGetValue(c.GetType().Name, out extra)) names = names.Concat(extra.Split(','));
				string list = string.Join(" ", names.Distinct());
				if(list.Length > 0) items.Add("buttons: " + list);
				string on = string.Join(" ", Shown(c, ""));
				if(on.Length > 0) items.Add("shown: " + on);
			}
		}
		StringBuilder inner = new StringBuilder();
		int n = 0;
		foreach(Transform child in go.transform)
		{
			// Only children active themselves are walked; in brief mode only the first 8 at the
			// top level, and none deeper.
			if(child.gameObject.activeSelf && (!brief || (depth < 1 && n++ < 8))) Dump(child.gameObject, depth + 1, null, inner, brief);
		}
		// An object with no items and no printed children is left out, unless it has a header or
		// brief mode is on.
		if(items.Count == 0 && inner.Length == 0 && header == null && !brief) return false;
		string pad = new string(' ', depth * 2);
		string name = brief ? Brief(go) : header != null ? go.name + " (" + header + ")" : go.name;
		if(brief && items.Count == 0 && inner.Length == 0)
		{
			sb.Append(pad).AppendLine(name);
			return true;
		}
		// A single item with no children fits on the object's own line; otherwise the items go two
		// spaces further in under the name, followed by the children.
		if(items.Count == 1 && inner.Length == 0) sb.Append(pad).Append(name).Append(": ").AppendLine(items[0]);
		else
		{
			sb.Append(pad).Append(name).AppendLine(":");
			foreach(string i in items) sb.Append(pad).Append("  ").AppendLine(i);
			sb.Append(inner);
		}
		return true;
	}
}
