using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills its spawn points with targets from the pool while play runs and refills a point a moment
/// after its target breaks. It also measures the player's own play this round (bull's-eyes per
/// shot, shots per second), which scales the rivals' simulation.
/// </summary>
public class TargetProvider : DCObject
{
	static TargetProvider instance;
	
	// Empty: the direct children are the spawn points.
	public Transform[] spawnPoint;
	public DCObjectType[] targetKinds = { DCObjectType.bottle, DCObjectType.bottle2, DCObjectType.window };
	public float itemChance = 0.08f;
	public float pumpkinChance = 0.02f;
	public float eventPumpkinChance = 0.2f;
	public float refillDelay = 1.0f;
	public float spawnSpacing = 2.5f;
	public float spawnDistance = 20.0f;
	public float nominalFireRate = 1.0f;
	
	Transform[] points;
	TargetControl[] slot;
	float[] refillTimer;
	Dictionary<TargetControl, int> slotOf = new Dictionary<TargetControl, int>();
	bool isPause;
	int shotCount;
	int bullsEyeShotCount;
	float firstShotTime;
	
	public static TargetProvider Instance
	{
		get
		{
			if(instance == null)
			{
				Debug.LogWarning("No TargetProvider exists! Creating new one.");
				instance = new GameObject("TargetProvider").AddComponent<TargetProvider>();
			}
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	public override void startup()
	{
		instance = this;
		base.startup();
		
		// A round starts at full life, or the play model would end it at once.
		GameControl.Instance.gameData.Life = 1.0f;
		shotCount = 0;
		bullsEyeShotCount = 0;
		isPause = false;
		
		points = getSpawnPoints();
		slot = new TargetControl[points.Length];
		refillTimer = new float[points.Length];
		for(int i = 0; i < points.Length; i++)
		{
			spawn(i, pickKind());
		}
	}
	
	public override void quit()
	{
		if(slot != null)
		{
			foreach(TargetControl tc in slot)
			{
				if(isAlive(tc)) tc.quit();
			}
		}
		base.quit();
	}
	
	Transform[] getSpawnPoints()
	{
		Transform[] list = spawnPoint;
		if(list == null || list.Length == 0)
		{
			List<Transform> children = new List<Transform>();
			foreach(Transform child in transform)
			{
				children.Add(child);
			}
			list = children.ToArray();
		}
		
		// Points all at one place (none set up) are spread in rows of five in front of the play camera,
		// each row behind the one before and a little higher, so that on screen a back target partly
		// covers the top of the front one (down to its bull's-eye) and a shot through both breaks both.
		bool isSamePlace = list.Length > 1;
		for(int i = 1; i < list.Length; i++)
		{
			if(list[i].position != list[0].position) isSamePlace = false;
		}
		if(isSamePlace)
		{
			Transform playPoint = GameControl.Instance.gamePlayPoint;
			Vector3 origin = playPoint != null ? playPoint.position : transform.position;
			int columns = Mathf.Min(list.Length, 5);
			for(int i = 0; i < list.Length; i++)
			{
				float depth = spawnDistance + (i / 5) * spawnSpacing * 1.6f;
				list[i].position = origin + new Vector3((i % 5 - (columns - 1) * 0.5f) * spawnSpacing * depth / spawnDistance, (i / 5) * spawnSpacing * 0.7f, depth);
			}
		}
		return list;
	}
	
	void spawn(int i, DCObjectType kind)
	{
		GameObject obj = DCUtility.effectPop(kind, points[i].position);
		slot[i] = (obj == null) ? null : obj.GetComponent<TargetControl>();
		if(slot[i] != null) slotOf[slot[i]] = i;
	}
	
	bool isAlive(TargetControl tc)
	{
		return tc != null && tc.isStarted;
	}
	
	DCObjectType primaryKind()
	{
		return targetKinds.Length == 0 ? DCObjectType.bottle : targetKinds[Random.Range(0, targetKinds.Length)];
	}
	
	DCObjectType pickKind()
	{
		float r = Random.Range(0f, 1f);
		if(r < itemChance)
		{
			DCObjectType[] items = { DCObjectType.item_genarade, DCObjectType.item_x2, DCObjectType.item_speedLoader };
			return items[Random.Range(0, items.Length)];
		}
		if(r < itemChance + (GameControl.Instance.tournamentType == (int)GameTournament.practice ? eventPumpkinChance : pumpkinChance))
		{
			return DCObjectType.pumpkin;
		}
		return primaryKind();
	}
	
	void Update()
	{
		if(!isStarted || isPause || slot == null) return;
		
		for(int i = 0; i < slot.Length; i++)
		{
			// A broken target may have been taken again by another point since.
			if(isAlive(slot[i]) && slotOf[slot[i]] == i) continue;
			
			refillTimer[i] += Time.deltaTime;
			if(refillTimer[i] < refillDelay) continue;
			
			refillTimer[i] = 0;
			spawn(i, pickKind());
		}
	}
	
	public List<TargetControl> activeTargets()
	{
		List<TargetControl> list = new List<TargetControl>();
		if(slot == null) return list;
		foreach(TargetControl tc in slot)
		{
			if(isAlive(tc) && !list.Contains(tc)) list.Add(tc);
		}
		return list;
	}
	
	public void allPrimaryTargetClear()
	{
		foreach(TargetControl tc in activeTargets())
		{
			if(tc.isStarted && !isItem(tc.objectType)) tc.breakDown();
		}
	}
	
	bool isItem(DCObjectType kind)
	{
		return kind == DCObjectType.item_genarade || kind == DCObjectType.item_x2 || kind == DCObjectType.item_speedLoader;
	}
	
	public void splashDamage(TargetControl source, float range, float damage)
	{
		foreach(TargetControl tc in activeTargets())
		{
			if(tc != source && tc.isStarted && Vector3.Distance(tc.transform.position, source.transform.position) <= range)
			{
				tc.takeDamage(damage);
			}
		}
	}
	
	public void pauseAllTarget()
	{
		isPause = true;
	}
	
	public void resumeAllTarget()
	{
		isPause = false;
	}
	
	public void shotFired()
	{
		if(shotCount == 0) firstShotTime = Time.time;
		shotCount++;
	}
	
	public void shotResult(bool isBullsEye)
	{
		if(isBullsEye) bullsEyeShotCount++;
	}
	
	// Bull's-eyes per shot, 1 at one in two, between 0.5 and 1.5; 1 before the first shot.
	public float getBullsEyeRatio()
	{
		if(shotCount == 0) return 1.0f;
		return Mathf.Clamp(2.0f * bullsEyeShotCount / shotCount, 0.5f, 1.5f);
	}
	
	// Shots per second against nominalFireRate, between 0.5 and 1.5; 1 before the first shot.
	public float getFireSpeed()
	{
		if(shotCount == 0) return 1.0f;
		float rate = shotCount / Mathf.Max(1.0f, Time.time - firstShotTime);
		return Mathf.Clamp(rate / nominalFireRate, 0.5f, 1.5f);
	}
}
