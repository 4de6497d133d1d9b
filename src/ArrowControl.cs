using UnityEngine;

/// <summary>
/// One shot: a "ball" with a box collider and a moving rigidbody, taken from the pool by AimSystem.
/// It counts the targets it breaks; when it has flown its range it returns to the pool, and a shot
/// that broke nothing ends the bull's-eye combo.
/// </summary>
public class ArrowControl : DCObject
{
	public bool isBullsEyeHit;
	public int breakCount;
	public float speed = 80.0f;
	public float range = 80.0f;
	public float width = 0.1f;
	
	float flown;
	BoxCollider box;
	
	public override void startup()
	{
		isBullsEyeHit = false;
		breakCount = 0;
		flown = 0;
		gameObject.tag = "ball";
		box = GetComponent<BoxCollider>();
		if(box == null) box = gameObject.AddComponent<BoxCollider>();
		if(GetComponent<Rigidbody>() == null) gameObject.AddComponent<Rigidbody>();
		base.startup();
	}
	
	public void fly(Vector3 dir)
	{
		transform.rotation = Quaternion.identity;
		rigidbody.isKinematic = false;
		rigidbody.velocity = dir * speed;
		updateBox();
	}
	
	public void externArrowHit(bottleControl bc)
	{
		if(!bc.isStarted) return;
		
		breakCount++;
		bc.breakCount = breakCount;
		bc.targetDown(false);
	}
	
	// A small box at the tip: the physics moves it in sub-steps shorter than its size, so it meets
	// only what lies on the shot's line.
	void updateBox()
	{
		box.size = new Vector3(width, width, width);
		box.center = Vector3.zero;
	}
	
	void Update()
	{
		if(!isStarted) return;
		
		updateBox();
		flown += speed * Time.deltaTime;
		if(flown < range) return;
		
		if(breakCount == 0 && !isBullsEyeHit)
		{
			GameControl.Instance.gameData.BullsEyeComobo = 0;
		}
		TargetProvider.Instance.shotResult(isBullsEyeHit);
		rigidbody.velocity = Vector3.zero;
		quit();
	}
}
