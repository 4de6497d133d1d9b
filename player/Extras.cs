// Small scenes that place the components no game scene starts, one each, with what they need.
using System;
using UnityEngine;

public static class Extras
{
	// true in the small scenes whose objects show no UI: `show` then lists the root objects
	public static bool ListObjects;

	public static void Register()
	{
		Add("dummyPlay", () => PlayScene(null, DCObjectType.DCDefault));
		Add("topUI", () => PlayScene(typeof(TopUIControl), DCObjectType.DCDefault));
		Add("oppUI", () => PlayScene(typeof(xcOppUIControl), DCObjectType.oppUI));
		Add("gameCenter", () => Scenes.Child(null, "gameCenter", typeof(gameCenterConroller)));
		Add("meshBakerExample", MeshBakerExample);
		Add("meshBakerDynamic", MeshBakerDynamic);
		Add("bakeTextures", BakeTextures);
		Add("skinnedBounds", SkinnedBounds);
		Add("rampWarning", () => Filled("rampWarning", typeof(RampWarningObject)));
		Add("quitFlag", QuitFlag);
		Add("attachToBullet", AttachToBullet);
		Add("roundBox", RoundBox);
		Add("spritePiece", () => ((SpritePieceControl)PlayScene(typeof(SpritePieceControl), DCObjectType.DCDefault)).ptcSprite.spriteName = "spark");
	}

	static void Add(string name, Action build)
	{
		Engine.RegisterScene(name, () =>
		{
			Scenes.Current = name;
			ListObjects = true;
			build();
		});
	}

	// a root object carrying the component, its fields filled like the main scene's objects
	static Component Filled(string name, Type t)
	{
		GameObject go = Scenes.Child(null, name);
		// The object stays inactive while the component is added and filled, so Unity runs the
		// component's Awake and OnEnable only on the SetActive(true) below, after its fields are
		// set.
		go.SetActive(false);
		Component c = go.AddComponent(t);
		Scenes.Fill(c, go, c as DCObject);
		go.SetActive(true);
		return c;
	}

	// the main scene; once the title is up, a round of tournament 1 is set up and the object started
	static DCObject PlayScene(Type t, DCObjectType type)
	{
		// The scene's name is read before BuildMainGlass and put back after it, so the object made
		// below is named after this scene.
		string name = Scenes.Current;
		Scenes.BuildMainGlass();
		Scenes.Current = name;
		// Add has set ListObjects to true; a play scene shows UI, so it is cleared here.
		ListObjects = false;
		PlayStarter ps = Scenes.Child(null, "starter").AddComponent<PlayStarter>();
		// With no type, as in dummyPlay, the starter has no target. It starts the play model
		// instead and writes the score, life and coins to this status label.
		if(t == null)
		{
			ps.status = Scenes.Label(ps.gameObject, "status", "");
			return null;
		}
		GameObject go = Scenes.Child(null, name);
		// Left inactive: its fields are filled first, and it is first activated when PlayStarter
		// calls its startup once the title is up.
		go.SetActive(false);
		DCObject o = (DCObject)go.AddComponent(t);
		o.objectType = type;
		Scenes.Fill(o, go, o);
		ps.target = o;
		return o;
	}

	static Mesh Cube()
	{
		Mesh m = new Mesh();
		// The eight corners of a unit cube centred on the origin, four at z = -0.5 and then four
		// at z = 0.5.
		m.vertices = new[] { new Vector3(-.5f, -.5f, -.5f), new Vector3(.5f, -.5f, -.5f), new Vector3(.5f, .5f, -.5f), new Vector3(-.5f, .5f, -.5f),
			new Vector3(-.5f, -.5f, .5f), new Vector3(.5f, -.5f, .5f), new Vector3(.5f, .5f, .5f), new Vector3(-.5f, .5f, .5f) };
		// Twelve triangles, two for each of the six faces, so 36 indices.
		m.triangles = new[] { 0, 2, 1, 0, 3, 2, 4, 5, 6, 4, 6, 7, 0, 1, 5, 0, 5, 4, 3, 7, 6, 3, 6, 2, 0, 4, 7, 0, 7, 3, 1, 2, 6, 1, 6, 5 };
		return m;
	}

	static GameObject Shape(GameObject parent, string name, Vector3 pos)
	{
		GameObject go = Scenes.Child(parent, name, typeof(MeshFilter), typeof(MeshRenderer));
		go.transform.position = pos;
		go.GetComponent<MeshFilter>().sharedMesh = Cube();
		// Each shape gets its own material, named after the shape, so no two shapes share a
		// material.
		go.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name };
		return go;
	}

	static void MeshBakerExample()
	{
		MB3_MeshBaker baker = Scenes.Child(null, "MeshBaker", typeof(MB3_MeshBaker)).GetComponent<MB3_MeshBaker>();
		GameObject ex = Scenes.Child(null, "MB_Example");
		ex.SetActive(false);
		MB_Example mb = ex.AddComponent<MB_Example>();
		mb.meshbaker = baker;
		mb.objsToCombine = new GameObject[3];
		for(int i = 0; i < 3; i++)
		{
			mb.objsToCombine[i] = Shape(null, "mover" + i, Vector3.zero);
			// The three movers get axis 0, 1 and 2.
			mb.objsToCombine[i].AddComponent<MB_ExampleMover>().axis = i;
		}
		ex.SetActive(true);
	}

	static void MeshBakerDynamic()
	{
		// the prefab: kept out of sight, its copies are placed by the example
		GameObject prefab = Scenes.Child(null, "prefab");
		Shape(prefab, "cube", Vector3.zero);
		prefab.transform.position = new Vector3(0, -1000, 0);
		GameObject go = Scenes.Child(null, "MeshBaker", typeof(MB3_MeshBaker));
		// Inactive until the prefab field is set, so the example's Awake and OnEnable see it.
		go.SetActive(false);
		go.AddComponent<MB_DynamicAddDeleteExample>().prefab = prefab;
		go.SetActive(true);
	}

	static void BakeTextures()
	{
		GameObject target = Scenes.Child(null, "target", typeof(MB3_MeshBaker), typeof(MB3_TextureBaker));
		// Unit cubes at x = 0, 2 and 4, which leaves a one-unit gap between neighbours.
		for(int i = 0; i < 3; i++) target.GetComponent<MB3_TextureBaker>().objsToMesh.Add(Shape(null, "shape" + i, new Vector3(i * 2, 0, 0)));
		GameObject go = Scenes.Child(null, "BakeTexturesAtRuntime");
		go.SetActive(false);
		go.AddComponent<BakeTexturesAtRuntime>().target = target;
		go.SetActive(true);
	}

	static void SkinnedBounds()
	{
		GameObject skin = Scenes.Child(null, "skinned", typeof(SkinnedMeshRenderer));
		Transform[] bones = new Transform[3];
		for(int i = 0; i < 3; i++)
		{
			bones[i] = Scenes.Child(skin, "bone" + i).transform;
			// The bones stand one unit apart at y = 0, 1 and 2. Only the top bone gets a mover,
			// below.
			bones[i].localPosition = new Vector3(0, i, 0);
		}
		bones[2].gameObject.AddComponent<MB_ExampleMover>().axis = 0;
		skin.GetComponent<SkinnedMeshRenderer>().bones = bones;
		skin.AddComponent<MB2_UpdateSkinnedMeshBoundsFromBones>();
		// without a skinned renderer the script logs its error
		Scenes.Child(null, "unskinned", typeof(MB2_UpdateSkinnedMeshBoundsFromBones));
	}

	static void QuitFlag()
	{
		GameObject flag = Scenes.Child(null, "quitFlag", typeof(BoxCollider2D), typeof(QuitFlagPractice));
		flag.GetComponent<BoxCollider2D>().isTrigger = true;
		GameObject bullet = Scenes.Child(null, "bullet", typeof(BoxCollider2D), typeof(Rigidbody));
		bullet.transform.position = new Vector3(0, 5, 0);
		// The bullet starts five units up and falls at two units a second.
		bullet.GetComponent<Rigidbody>().velocity = new Vector3(0, -2, 0);
	}

	static void AttachToBullet()
	{
		GameObject bullet = Scenes.Child(null, "bullet", typeof(LevelObject), typeof(Rigidbody));
		bullet.GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
		GameObject att = Scenes.Child(null, "attached", typeof(ObjectAttachToBullet));
		att.transform.position = new Vector3(0, 1, 0);
		// The attached object sits one unit above the bullet, which moves along x at one unit a
		// second.
		att.GetComponent<ObjectAttachToBullet>().setAttach(bullet.GetComponent<LevelObject>());
	}

	static void RoundBox()
	{
		// Filled is used so the parent's fields, such as its count label, are set like those of
		// the main scene's objects.
		ImpactCounter parent = (ImpactCounter)Filled("roundBoxParent", typeof(ImpactCounter));
		RoundBoxRecieve box = Scenes.Child(null, "roundBox", typeof(RoundBoxRecieve)).GetComponent<RoundBoxRecieve>();
		box.objectType = DCObjectType.roundBox;
		box.parentObject = parent;
	}
}

// starts the scene's object in a round once the title is up (what the game's flow does before play),
// quits it when the round's step is over, and shows the play model's score, life and coins
public class PlayStarter : MonoBehaviour
{
	public DCObject target;
	public UILabel status;
	/// <summary>
	/// Set once the round has been set up. Until then the Update checks below do nothing but wait
	/// for the title menu.
	/// </summary>
	bool done;

	void Update()
	{
		GameControl gc = GameControl.Instance;
		// Once the round's step is no longer stagePlay, the started target is quit.
		if(done && target != null && target.isStarted && gc.gameStep != DCGameStep.stagePlay) target.quit();
		if(done && status != null) status.text = string.Format("score {0}  life {1:0.0}  coins {2}", gc.userData.LastScore, gc.gameData.Life, gc.userData.CoinNum);
		if(done || Player.Started(DCObjectType.titleMenu) == null) return;
		done = true;
		// Every shown object is quit first. Then the layer stack is quit and emptied, so no screen
		// from the title flow can be started again.
		DCObjectProvider.Instance.quitAllActivedObject();
		gc.layer.quitAllContents();
		gc.layer.removeAllContents();
		// The tournament index is MachineFactory, the first entry of CheckpointOffset.
		gc.tournamentType = (int)CheckpointOffset.MachineFactory;
		gc.userData.LastScore = 0;
		gc.oppDataInit();
		gc.gameStep = DCGameStep.stagePlay;
		// The target provider is started before the target or the play model.
		DCObjectProvider.Instance.startupObject(DCObjectType.targetProvider);
		(target ?? DCObjectProvider.Instance.getObject(DCObjectType.playModel)).startup();
	}
}

// the round box's parent: counts the action impacts passed on to it
public class ImpactCounter : DCObject
{
	public UILabel countLabel;
	int count;

	public override void message(DCMsgType msg, object arg)
	{
		// The prefix increment makes the first impact show "impacts: 1". Messages of any other
		// type are ignored.
		if(msg == DCMsgType.ActionImpact) countLabel.text = "impacts: " + (++count);
	}
}
