// The scene file's part: builds the game's scenes from the real classes, as Unity's scene files held them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

/// <summary>
/// Builds the loading scene and the main scene in code and registers both builders with the Engine.
/// The main scene gets one provider child per entry of the objects table, each given its game class
/// and DCObjectType, and Fill then creates child objects for the class's empty public fields,
/// taking array sizes from the sizes table, animation clips from the clips table and re-parenting
/// from the parents table. Inspector values are read from JSON resources by LoadInspector. The
/// builders record the update notice, the provider and the GameControl in static fields, which the
/// Player reads to know what is on screen.
/// </summary>
public static class Scenes
{
	// what the last builds made, for the host (null when destroyed)
	public static GameObject UpdateNotice;
	public static DCObjectProvider Provider;
	public static GameControl Game;
	/// <summary>
	/// Name of the scene the last builder made.
	/// </summary>
	public static string Current;

	/// <summary>
	/// Class names in the tables are resolved in this assembly, the one that holds GameControl.
	/// </summary>
	static readonly Assembly game = typeof(GameControl).Assembly;
	/// <summary>
	/// Public fields are read as well as properties, and enums may be written by name, as the
	/// inspector files store them.
	/// </summary>
	static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };

	// objectType=Class*count: the objects the provider holds in the main scene
	const string objects = "loading=DCAnimSimpleObject bgControl=DCAnimSimpleObject hintWindow=DCAnimSimpleObject timeScaleAnimator=DCAnimSimpleObject "
		+ "background=BackgroundControl switchDlg=SwitchDlgControl roundInfo=RoundInfoControl instantRoundResult=InstantRoundResultControl "
		+ "gameResult=GameResultControl seasonResult=SeasonResultControl practiceResult=PracticeResultControl gameStat=GameStatControl "
		+ "reviveMenu=ReviveMenuControl help=HelpControl titleMenu=TitleMenuControl optionMenu=OptionControl pauseMenu=PauseMenuControl "
		+ "mainUI=MainUIControl bulletUI=BulletUIControl credit=CreditControl eliminated=EliminatedControl selectTournament=SelectTournamentControl "
		+ "shop=ShopControl tournamentInfo=TournamentInfoControl tournamentSimpleInfo=TournamentSimpleInfoControl shopConfirmDlg=ShopConfirmControl "
		+ "upgradeConfirmDlg=UpgradeConfirmControl seasonRetryDlg=SeasonRetryConfirmControl practiceInfo=PracticeInfoControl rewardHelp=RewardHelpControl "
		+ "tournamentIntro=TournamentIntroControl reviewReward=ReviewRewardControl countAnim=CountAnimControl exitMenu=ExitControl boost2x=Boost2x "
		+ "pumpkinEventPop=PumpkinEventPopControl eventGamePop=EventPopControl eventGameSuccess=EventGameSuccessControl eventGameFailed=EventFailedControl "
		+ "missionWindow=MissionWindowControl cloudSave=CloudSaveManager cloudLoad=CloudLoadManager aimSystem=AimSystem arrow=ArrowControl*4 "
		+ "targetProvider=TargetProvider playModel=DummyPlayControl "
		+ "comboMessage=MessageControl*4 bullsEyeMessage=MessageControl*3 messageBoost2x=MessageControl messageSpeedloader=MessageControl "
		+ "ptcFireWork=ParticleControl*2 ptc_explosion=ParticleControl ptc_2x=ParticleControl ptc_speedLoader=ParticleControl "
		+ "item_genarade=TargetControl item_x2=TargetControl item_speedLoader=TargetControl pumpkin=pumpkinControl*2 "
		+ "bottle=bottleControl*4 bottle2=bottleControl*3 window=bottleControl*3 "
		+ "bottle_frag=FragmentControl*3 bottle2_frag=FragmentControl*2 window_frag=FragmentControl*2 pumpkin_frag=FragmentControl*2";

	// Class.field=n: array sizes, from the indexes the classes use (other arrays get 2)
	const string sizes = "ShopControl.cashItemSlot=3 ShopControl.gunItemSlot=1 ShopControl.itemTab=2 GunItemControl.costOfReloadSpeed=2 "
		+ "GunItemControl.costOfBulletPower=2 SelectTournamentControl.seasonNumLabel=4 SelectTournamentControl.completeObject=4 "
		+ "SelectTournamentControl.lockObject=3 SelectTournamentControl.tournamnetMark=3 SelectTournamentControl.stillSprite=3 "
		+ "BulletUIControl.jacketObject=3 BulletUIControl.bullets=3 BulletObject.bullets=8 MainUIControl.prevScoreLabel=3 MainUIControl.myScoreLabel=3 "
		+ "MainUIControl.nextScoreLabel=3 MessageControl.startTween=1 PumpkinEventPopControl.remainBucksIcon=3 TournamentInfoControl.tournamentWinLabel=3 "
		+ "TournamentIntroControl.tournamentSpriteName=5 TournamentSimpleInfoControl.markName=5 RampWarningObject.arrowList=4 TargetProvider.spawnPoint=8 GameStatControl.statLabel=4";

	// Class[.field]=clip,clip: the clips the scripts Play by name on that object
	const string clips = "MainUIControl.myScoreAnchor=ui-mainUI-rankUp,ui-mainUI-rankDown MainUIControl.prevScoreAnchor=ui-mainUI-rankUp,ui-mainUI-rankDown "
		+ "MainUIControl.nextScoreAnchor=ui-mainUI-rankUp,ui-mainUI-rankDown MainUIControl.trophyMarkObj=ui-mainUI-trophy-pop,ui-mainUI-trophy-out,ui-mainUI-trophy-hide "
		+ "MainUIControl.roundPassObject=ui-mainUI-roundPass-pop,ui-mainUI-roundPass-hide ShopControl.animAnchor=ui-shop-left,ui-shop-right "
		+ "TournamentSimpleInfoControl=ui-simpleInfo-insertShop,ui-simpleInfo-outShop "
		+ "AimSystem=bg-cam-factory1-pop,bg-cam-gunRoom-pop,bg-cam-factory2-pop,bg-cam-factory3-pop,bg-cam-field4-pop,bg-cam-fix";

	// one-shot objects: their default clip's events (impact time, end time)
	static readonly Dictionary<string, float[]> oneShots = new Dictionary<string, float[]>
	{
		{ "loading", new[] { 0.5f, 1f } }, { "countAnim", new[] { 0.5f, 1f } }, { "MessageControl", new[] { -1f, 1f } },
		{ "pumpkinEventPop", new[] { -1f, 1.5f } }, { "timeScaleAnimator", new[] { -1f, 1f } }
	};

	/// <summary>
	/// Parses key=value entries separated by single spaces; a double space or an entry without =
	/// throws, and so does a repeated key.
	/// </summary>
	static Dictionary<string, string> Table(string s)
	{
		return s.Split(' ').Select(t => t.Split('=')).ToDictionary(p => p[0], p => p[1]);
	}
	// Class.field,field=parentField: widgets that sit under an anchor its clips or its code show and hide
	const string parents = "MainUIControl.prevScoreLabel,prevReloadMark,prevBullsMark=prevScoreAnchor MainUIControl.myScoreLabel=myScoreAnchor "
		+ "MainUIControl.nextScoreLabel,nextReloadMark,nextBullsMark=nextScoreAnchor MainUIControl.distToPrevLabel=distToPrev "
		+ "MainUIControl.distToNextLabel=distToNext MainUIControl.trophySprite=trophyMarkObj MainUIControl.roundPassSprite,roundPassLabel=roundPassObject "
		+ "TournamentInfoControl.retrySeasonLabel,retrySeasonCostLabel=retryButtonObj TournamentIntroControl.seasonNumLabel=seasonData";

	/// <summary>
	/// Parsed once when the class is first used, so a malformed table fails there rather than
	/// during a build.
	/// </summary>
	static readonly Dictionary<string, string> sizeTable = Table(sizes), clipTable = Table(clips), parentTable = Table(parents);

	/// <summary>
	/// Must run before the first LoadScene, as in Program, so the scene names resolve.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("loading", BuildLoading);
		Engine.RegisterScene("mainGlass", BuildMainGlass);
		Extras.Register();
	}

	/// <summary>
	/// A child starts at its parent's origin; with no parent it is a root. Components are added in
	/// the order given, after parenting.
	/// </summary>
	public static GameObject Child(GameObject parent, string name, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		if(parent != null)
		{
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
		}
		foreach(Type t in comps) go.AddComponent(t);
		return go;
	}

	public static UILabel Label(GameObject parent, string name, string text)
	{
		UILabel l = Child(parent, name, typeof(UILabel)).GetComponent<UILabel>();
		l.text = text;
		return l;
	}

	// the first scene: version check, sign-in, then the main scene
	public static void BuildLoading()
	{
		Current = "loading";
		Extras.ListObjects = false;
		GameObject page = Child(null, "LoadingPage");
		// The page stays inactive until its fields are set and is switched on last, so its scripts
		// first run with every field in place.
		page.SetActive(false);
		LoadingPageControl lpc = page.AddComponent<LoadingPageControl>();
		lpc.loginFailedObject = Label(page, "loginFailedObject", "Login failed. Please try again.").gameObject;
		lpc.loginFailedObject.SetActive(false);
		lpc.updateObject = Label(page, "updateObject", "A new version is available. Please update the game.").gameObject;
		lpc.updateObject.SetActive(false);
		lpc.percentLabel = Label(page, "percentLabel", "");
		// Recorded for the Player, which treats this notice being visible as the end of start-up.
		UpdateNotice = lpc.updateObject;
		page.SetActive(true);
	}

	// the main scene: app and game control, ads, the camera and every object the game starts
	public static void BuildMainGlass()
	{
		Current = "mainGlass";
		Extras.ListObjects = false;
		GameObject gco = Child(null, "GameControl");
		// Kept inactive until the end, like the loading page, so AppControl and GameControl first
		// run with their fields and inspector data set.
		gco.SetActive(false);
		Child(null, "AdMedManager", typeof(AdMedManager));

		GameObject rig = Child(null, "CameraRig");
		GameObject cam = Child(rig, "Main Camera", typeof(Camera));
		// The tag lets Camera.main find this camera, which the Player and the aim code use.
		cam.tag = "MainCamera";

		GameObject prov = Child(null, "DCObjectProvider");
		// Inactive while its children are built; DCObjectProvider is added only afterwards, so
		// every child already exists when the provider component appears.
		prov.SetActive(false);
		foreach(KeyValuePair<string, string> e in Table(objects))
		{
			string[] cls = e.Value.Split('*');
			// A count makes that many objects named with an index: arrow=ArrowControl*4 gives
			// arrow0 to arrow3, all of type arrow. Without a count the object takes the type's
			// name.
			int n = cls.Length > 1 ? int.Parse(cls[1]) : 1;
			for(int i = 0; i < n; i++) Build(prov, n > 1 ? e.Key + i : e.Key, e.Key, cls[0]);
		}
		Provider = prov.AddComponent<DCObjectProvider>();
		prov.SetActive(true);

		AppControl app = gco.AddComponent<AppControl>();
		GameControl gc = gco.AddComponent<GameControl>();
		// Inspector data goes in first, so the run mode, camera and points set below override
		// anything the file holds for them.
		LoadInspector(gc, "GameControl");
		gc.runMode = GameControl.RunMode.dynamicRun;
		gc.camObject = rig;
		gc.camMainTitlePoint = Child(gco, "camMainTitlePoint").transform;
		gc.gamePlayPoint = Child(gco, "gamePlayPoint").transform;
		gc.bulletFireDisplayPoint = Child(rig, "bulletFireDisplayPoint").transform;
		gc.bulletFireDisplayPoint.localPosition = new Vector3(0, -1, 1);
		GameObject bgm = Child(gco, "mainTitleBGM", typeof(AudioSource));
		gc.mainTitleBGM = bgm.AddComponent<DCAudioControl>();
		app.gameControl = gc;
		app.lbl = Label(gco, "fps", "");
		app.uiroot = Child(gco, "UIRoot", typeof(UIRoot)).GetComponent<UIRoot>();
		app.exitGameWindow = Child(gco, "exitGameWindow");
		app.exitGameWindow.SetActive(false);
		Game = gc;
		gco.SetActive(true);
	}

	// one provider object: its class, its type, the children its fields need and its clips
	static DCObject Build(GameObject parent, string name, string type, string cls)
	{
		// A class missing from the game assembly is logged and skipped, leaving that type without
		// an object.
		Type t = game.GetType(cls);
		if(t == null)
		{
			Debug.LogWarning("scene: no class " + cls + " for " + type);
			return null;
		}
		GameObject go = Child(parent, name);
		// Left inactive after building; the Player counts only active objects.
		go.SetActive(false);
		DCObject obj = (DCObject)go.AddComponent(t);
		// The table key must be a DCObjectType name, or Enum.Parse throws.
		obj.objectType = (DCObjectType)Enum.Parse(typeof(DCObjectType), type);
		// Targets get a box collider, 1.5 by 3 for bottles and 1.5 by 1.5 for other targets.
		if(obj is TargetControl) go.AddComponent<BoxCollider>().size = obj is bottleControl ? new Vector3(1.5f, 3f, 1f) : new Vector3(1.5f, 1.5f, 1f);
		Fill(obj, go, obj);
		if(obj is ShopControl) LoadInspector(obj, "ShopControl");
		float[] ev;
		// A type entry in oneShots wins over a class entry. The default pop clip then fires its
		// events at those times: loading has impact at 0.5 s and end at 1 s, while -1 means no
		// impact event.
		if(oneShots.TryGetValue(type, out ev) || oneShots.TryGetValue(cls, out ev)) Clip(go, "pop", true, ev[0], ev[1]);
		// The fragment type is the bottle's own type plus _frag, so window uses window_frag, and
		// DCObjectType must contain that name.
		if(obj is bottleControl) ((bottleControl)obj).fragType = (DCObjectType)Enum.Parse(typeof(DCObjectType), type + "_frag");
		if(obj is ArrowControl)
		{
			// Arrows are tagged ball and given a small box collider and a Rigidbody.
			go.tag = "ball";
			go.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 1f);
			go.AddComponent<Rigidbody>();
		}
		// For each parents entry of this class, the listed fields' objects are moved under the
		// object in the named field; MainUIControl.myScoreLabel goes under myScoreAnchor.
		foreach(KeyValuePair<string, string> e in parentTable)
		{
			string[] k = e.Key.Split('.');
			if(k[0] != cls) continue;
			// The anchor field must already hold a GameObject, which Fill has made by this point.
			Transform under = ((GameObject)t.GetField(e.Value).GetValue(obj)).transform;
			foreach(string f in k[1].Split(','))
			{
				object v = t.GetField(f).GetValue(obj);
				// A single value is wrapped in a one-item array so plain fields and arrays share
				// the loop; every element must be a Component.
				foreach(object c in v as Array ?? new[] { v }) ((Component)c).transform.parent = under;
			}
		}
		BulletUIControl bu = obj as BulletUIControl;
		if(bu != null)
		{
			// drum i holds 6 + i bullets
			for(int i = 0; i < bu.bullets.Length; i++)
			{
				GameObject[] b = bu.bullets[i].bullets;
				// The drum's own object, the parent of its first bullet's object, moves under the
				// matching jacket.
				b[0].transform.parent.parent = bu.jacketObject[i].transform;
				// With 8 bullets made per drum and 3 drums, drum 0 keeps 6 and hides 2, drum 1
				// keeps 7 and hides 1, drum 2 keeps all 8; the array is cut to match.
				for(int j = 6 + i; j < b.Length; j++) b[j].SetActive(false);
				bu.bullets[i].bullets = b.Take(6 + i).ToArray();
			}
		}
		ShopControl shop = obj as ShopControl;
		if(shop != null)
		{
			// the bucks and coin slots sit on tab panel 0, the gun slots on panel 1
			foreach(ItemControl ic in shop.cashItemSlot) ic.transform.parent = shop.itemTab[0].transform;
			foreach(ItemControl ic in shop.gunItemSlot) ic.transform.parent = shop.itemTab[1].transform;
		}
		FragmentControl fc = obj as FragmentControl;
		if(fc != null)
		{
			fc.life = 1.5f;
			fc.lifeVariable = 0.5f;
			fc.breakSound = "glassBreak";
			// Four pieces in a 2 by 2 grid around the anchor: x is i % 2 minus 0.5 and y is i / 2
			// in integer division minus 0.5, so piece 3 sits at (0.5, 0.5).
			for(int i = 0; i < 4; i++)
			{
				GameObject piece = Child(fc.fragmentAnchor.gameObject, "piece" + i, typeof(Rigidbody), typeof(MeshRenderer));
				piece.transform.localPosition = new Vector3(i % 2 - 0.5f, i / 2 - 0.5f, 0);
			}
		}
		return obj;
	}

	// fills each public field that is still empty with a child object carrying what the field holds
	public static void Fill(object target, GameObject under, DCObject owner)
	{
		Type targetType = target.GetType();
		foreach(FieldInfo f in targetType.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			object v = f.GetValue(target);
			// Keys use the declaring class, so an inherited field is looked up under its base
			// class's name.
			string key = f.DeclaringType.Name + "." + f.Name;
			if(t.IsArray)
			{
				Array a = v as Array;
				// A non-empty array is kept; a null or empty one is replaced.
				if(a != null && a.Length > 0) continue;
				string s;
				// Size from the sizes table, otherwise 2: TargetProvider.spawnPoint gets 8
				// elements, made as spawnPoint0 to spawnPoint7.
				int n = sizeTable.TryGetValue(key, out s) ? int.Parse(s) : 2;
				Type et = t.GetElementType();
				a = Array.CreateInstance(et, n);
				for(int i = 0; i < n; i++)
				{
					object x = Make(et, f.Name + i, under, owner, true);
					// The first element Make cannot build stops the loop, leaving that slot and
					// the rest at their defaults.
					if(x == null) break;
					a.SetValue(x, i);
				}
				f.SetValue(target, a);
			}
			else if(v == null || (v is UnityEngine.Object && (UnityEngine.Object)v == null))
			{
				// A single field is filled only when empty, which includes a destroyed Unity
				// object, since it compares equal to null.
				object x = Make(t, f.Name, under, owner, false);
				if(x != null) f.SetValue(target, x);
			}
			string cl;
			// Clips are added after filling, so a field created just above also gets its listed
			// clips.
			if(clipTable.TryGetValue(key, out cl) && f.GetValue(target) is GameObject)
			{
				foreach(string c in cl.Split(',')) Clip((GameObject)f.GetValue(target), c, false, -1, -1);
			}
		}
		string own;
		// An entry with only a class name puts its clips on the object being filled itself, as for
		// AimSystem.
		if(target is Component && clipTable.TryGetValue(targetType.Name, out own))
		{
			foreach(string c in own.Split(',')) Clip(under, c, false, -1, -1);
		}
	}

	static object Make(Type t, string name, GameObject under, DCObject owner, bool element)
	{
		// Returns null for anything it does not build, which leaves the field unchanged.
		if(t == typeof(GameObject)) return Child(under, name);
		if(t == typeof(Transform)) return Child(under, name).transform;
		// Strings are made only for array elements and take the element's name, e.g. field0.
		if(t == typeof(string)) return element ? name : null;
		if(t == typeof(Color)) return Color.white;
		if(t == typeof(Material)) return new Material(Shader.Find("Diffuse"));
		if(typeof(DCObject).IsAssignableFrom(t))
		{
			// A lone DCObject field is built only for BullsEyeControl; array elements always are,
			// with the owner as parent object and their own fields filled in turn.
			if(!element && t != typeof(BullsEyeControl)) return null;
			GameObject go = Child(under, name);
			DCObject d = (DCObject)go.AddComponent(t);
			d.parentObject = owner;
			Fill(d, go, d);
			return d;
		}
		if(typeof(Component).IsAssignableFrom(t))
		{
			// Abstract component types, GameControl and AdMedManager are never created here.
			if(t.IsAbstract || t == typeof(GameControl) || t == typeof(AdMedManager)) return null;
			GameObject go = Child(under, name, t);
			if(t == typeof(ParticleSystem)) go.AddComponent<MeshRenderer>();
			return go.GetComponent(t);
		}
		// Serializable classes inside arrays are created with their parameterless constructor and
		// filled in turn, under a child object named after the element.
		if(element && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false))
		{
			object x = Activator.CreateInstance(t);
			Fill(x, Child(under, name), owner);
			return x;
		}
		return null;
	}

	// a clip on the object's Animation; as the default clip with its impact and end events
	public static void Clip(GameObject go, string name, bool isDefault, float impact, float end)
	{
		// The object's existing Animation is reused when it has one.
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		// Length is at least 0.3 s, so a clip without an end event (end of -1) is 0.3 s long.
		clip.length = Mathf.Max(end, 0.3f);
		if(impact >= 0) clip.AddEvent(new AnimationEvent { time = impact, functionName = "actionImpactAction" });
		if(end >= 0) clip.AddEvent(new AnimationEvent { time = end, functionName = "actionEndAction" });
		anim.AddClip(clip, name);
		if(isDefault) anim.clip = clip;
		// a menu clip that pops its art in, or takes it out
		bool pop = name.EndsWith("-pop"), hide = name.EndsWith("-out") || name.EndsWith("-hide");
		// Only ui- clips ending in -pop, -out or -hide get a visibility event at time 0:
		// ui-mainUI-trophy-pop shows its object's children, ui-mainUI-trophy-out hides them, and
		// bg-cam clips get none. ClipVisibility is added once per object.
		if(!name.StartsWith("ui-") || !(pop || hide)) return;
		clip.AddEvent(new AnimationEvent { time = 0, functionName = pop ? "clipShow" : "clipHide" });
		if(go.GetComponent<ClipVisibility>() == null) go.AddComponent<ClipVisibility>();
	}

	// inspector data: plain values from Resources/<name>.json onto the component's fields
	public static void LoadInspector(object target, string name)
	{
		// The resource must exist; the properties of its root object are applied to the target.
		using(JsonDocument doc = JsonDocument.Parse(Resources.Load<TextAsset>(name).text))
		{
			Apply(target, doc.RootElement);
		}
		GameControl gc = target as GameControl;
		if(gc == null) return;
		// the files hold plain values: the encrypted ones go in through their property
		foreach(ItemData i in gc.itemData) i.encryptData();
		foreach(GunProperty g in gc.gunProperty)
		{
			// Runs after Apply, so each Cost takes the value just loaded from the file.
			foreach(DCCost c in g.reloadCost.Concat(g.bulletCost)) c.Cost = c.cost;
		}
		foreach(DCCost c in gc.retrySeasonCost.Concat(gc.retryRoundCost).Concat(gc.seasonRestartCost)) c.Cost = c.cost;
	}

	static void Apply(object target, JsonElement e)
	{
		foreach(JsonProperty p in e.EnumerateObject())
		{
			// Only public members are matched, by their exact JSON name; an unknown name throws,
			// naming the member and the class.
			FieldInfo f = target.GetType().GetField(p.Name);
			PropertyInfo pr = f == null ? target.GetType().GetProperty(p.Name) : null;
			if(f == null && pr == null) throw new Exception("no field " + p.Name + " on " + target.GetType().Name);
			Type t = f != null ? f.FieldType : pr.PropertyType;
			object cur = f != null ? f.GetValue(target) : null;
			// A JSON object for a field that already holds a value updates that value in place,
			// keeping members the file leaves out; a property or an empty field gets a freshly
			// deserialized value instead.
			if(p.Value.ValueKind == JsonValueKind.Object && cur != null)
			{
				Apply(cur, p.Value);
				continue;
			}
			// AnimationCurve values are read as key pairs by Curve; everything else goes through
			// System.Text.Json with the options above.
			object v = t == typeof(AnimationCurve) ? Curve(p.Value) : p.Value.Deserialize(t, json);
			if(f != null) f.SetValue(target, v);
			else pr.SetValue(target, v);
		}
	}

	// [[time, value], …] as an AnimationCurve
	static AnimationCurve Curve(JsonElement e)
	{
		// Element 0 of each pair is the time and element 1 the value: [[0,1],[1,0]] runs from 1 at
		// time 0 to 0 at time 1.
		return new AnimationCurve(e.EnumerateArray().Select(k => new Keyframe(k[0].GetSingle(), k[1].GetSingle())).ToArray());
	}
}

// the art a menu clip shows or hides (Unity's clips animate it; here the object's children are switched)
public class ClipVisibility : MonoBehaviour
{
	/// <summary>
	/// True after a hide clip ran; the Player treats such an object as not shown even while it is
	/// active.
	/// </summary>
	public bool hidden;

	/// <summary>
	/// Called by name from the event that Clip adds at time 0.
	/// </summary>
	void clipShow()
	{
		Switch(true);
	}

	void clipHide()
	{
		Switch(false);
	}

	void Switch(bool on)
	{
		hidden = !on;
		// Only direct children are switched; the object itself stays active, so its Animation
		// keeps running.
		foreach(Transform c in transform) c.gameObject.SetActive(on);
	}
}
