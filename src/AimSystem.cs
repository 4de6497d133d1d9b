using UnityEngine;

/// <summary>
/// The player's aim during play, on the camera rig (its Animation holds the camera clips the
/// tournament intro plays). Drag control: dragging moves the aim point by the finger's movement,
/// scaled by the sensitivity, and a tap aims at the tapped point and fires. Tilt control: the tilt
/// places the aim point (no tilt is the screen centre) and a tap fires at it. A shot takes one
/// bullet and sends an arrow from the pool from the camera through the aim point.
/// </summary>
public class AimSystem : DCObject
{
	// Shows where the aim point is while aiming.
	public UILabel aimLabel;
	// Farther than this between press and release is a drag, not a tap (pixels).
	public float tapMoveLimit = 10.0f;
	public Vector2 aimPoint;
	
	bool isAiming;
	bool isTouching;
	Vector2 touchStart;
	Vector2 lastTouch;
	Vector3 tiltZero;
	
	public override void startup()
	{
		isAiming = false;
		isTouching = false;
		base.startup();
		aimLabel.gameObject.SetActive(false);
	}
	
	public override void quit()
	{
		isAiming = false;
		base.quit();
	}
	
	public void startAim()
	{
		aimPoint = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		tiltZero = Input.acceleration;
		aimStartFromReload();
	}
	
	public void aimStop()
	{
		isAiming = false;
		isTouching = false;
		aimLabel.gameObject.SetActive(false);
	}
	
	public void reloadAnim(float time, bool isSpeedReload)
	{
		DCUtility.soundPop(gameObject, isSpeedReload ? "speedLoader" : "reload");
	}
	
	public void aimStartFromReload()
	{
		if(!isStarted) return;
		isAiming = true;
		aimLabel.gameObject.SetActive(true);
	}
	
	void Update()
	{
		if(!isStarted || !isAiming || Time.timeScale == 0 || GameControl.Instance.gameStep != DCGameStep.stagePlay) return;
		
		UserData ud = GameControl.Instance.userData;
		float factor = 1.0f + ud.controlSensitive * 0.5f;
		bool isDrag = ud.controlType == DCControlType.normalControl;
		Vector2 touch = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		
		if(!isDrag)
		{
			Vector3 tilt = Input.acceleration - tiltZero;
			aimPoint = new Vector2(Screen.width * (0.5f + tilt.x * 0.5f * factor), Screen.height * (0.5f + tilt.y * 0.5f * factor));
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			isTouching = true;
			touchStart = lastTouch = touch;
		}
		else if(isTouching && Input.GetMouseButton(0))
		{
			if(isDrag) aimPoint += (touch - lastTouch) * factor;
			lastTouch = touch;
		}
		
		aimPoint = new Vector2(Mathf.Clamp(aimPoint.x, 0, Screen.width), Mathf.Clamp(aimPoint.y, 0, Screen.height));
		aimLabel.text = string.Format("aim ({0:0},{1:0})", aimPoint.x, aimPoint.y);
		
		if(isTouching && Input.GetMouseButtonUp(0))
		{
			isTouching = false;
			if(Mathf.Abs(touch.x - touchStart.x) + Mathf.Abs(touch.y - touchStart.y) <= tapMoveLimit)
			{
				if(isDrag) aimPoint = touch;
				fire();
			}
		}
	}
	
	void fire()
	{
		GameData gd = GameControl.Instance.gameData;
		if(gd.BulletNum <= 0 || gd.IsReloadTime > 0 || gd.Timer <= 0 || Camera.main == null) return;
		
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(aimPoint.x, aimPoint.y, 0));
		GameObject obj = DCUtility.effectPop(DCObjectType.arrow, ray.origin, "fire");
		if(obj == null) return;
		ArrowControl arrow = obj.GetComponent<ArrowControl>();
		GameControl.Instance.currentArrow = arrow;
		arrow.fly(ray.direction);
		
		TargetProvider.Instance.shotFired();
		gd.BulletNum--;
	}
}
