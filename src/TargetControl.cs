using UnityEngine;

/// <summary>
/// A target taken from the pool by TargetProvider: bottles and pumpkins build on it, the items
/// (grenade, x2, speed loader) are plain TargetControls of their kind. A "ball" that hits it takes
/// the equipped gun's bullet power from its health; at 0 it breaks in the next frame, so a
/// bull's-eye reached by the same shot is counted before its bottle breaks.
/// </summary>
public class TargetControl : DCAnimSimpleObject
{
	public TargetData targetData;
	public float maxHealth = 1.0f;
	public float health;
	
	ArrowControl hitArrow;
	bool isBreakPending;
	
	public override void startup()
	{
		health = maxHealth;
		hitArrow = null;
		isBreakPending = false;
		if(targetData == null) targetData = new TargetData();
		if(GetComponent<BoxCollider>() == null) gameObject.AddComponent<BoxCollider>();
		
		bottleControl bc = this as bottleControl;
		if(bc != null) bc.breakCount = 0;
		if(bc != null && bc.bullsEyeControl != null)
		{
			bc.bullsEyeControl.parentObject = this;
			bc.bullsEyeControl.gameObject.SetActive(true);
			// The bull's-eye gets a collider in front of the body (the side facing the shot).
			if(bc.bullsEyeControl.GetComponent<BoxCollider>() == null)
			{
				BoxCollider body = GetComponent<BoxCollider>();
				BoxCollider eye = bc.bullsEyeControl.gameObject.AddComponent<BoxCollider>();
				eye.size = new Vector3(body.size.x * 0.3f, body.size.y * 0.3f, 0.1f);
				bc.bullsEyeControl.transform.localPosition = body.center - new Vector3(0, 0, body.size.z * 0.5f + 0.1f);
			}
		}
		
		base.startup();
	}
	
	public virtual void breakDown()
	{
		ArrowControl ac = GameControl.Instance.currentArrow;
		if(ac != null) ac.breakCount++;
		targetDown(false);
	}
	
	public virtual void targetDown(bool isClearDown)
	{
		GameControl.Instance.targetDown(this);
		quit();
	}
	
	public void takeDamage(float damage)
	{
		health -= damage;
		if(health <= 0 && isStarted)
		{
			breakDown();
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(!isStarted || isBreakPending || collision.collider.gameObject.tag != "ball") return;
		
		UserData ud = GameControl.Instance.userData;
		GunProperty gp = GameControl.Instance.getGunProperty(ud.currentEquip[0]);
		float power = 1.0f;
		if(gp != null)
		{
			power = gp.bulletBasicPower * gp.bulletCost[ud.getGunUpgradeData(ud.currentEquip[0]).UpgradeStepBulletPower].magnitude;
		}
		
		health -= power;
		if(health <= 0)
		{
			hitArrow = collision.collider.gameObject.GetComponent<ArrowControl>();
			isBreakPending = true;
		}
	}
	
	void Update()
	{
		if(!isBreakPending || !isStarted) return;
		
		isBreakPending = false;
		// The break is counted on the shot that made it.
		if(hitArrow != null) GameControl.Instance.currentArrow = hitArrow;
		hitArrow = null;
		breakDown();
	}
}
