/*
 * Plays a shatter effect using the children of fragmentAnchor as pieces. Awake records each
 * piece's rest pose and freezes its physics. startup restores the poses, unfreezes the pieces,
 * pushes them out from exploPoint with random force and spin, gives each a random expiry time and
 * plays breakSound. Update counts expired pieces and calls quit when none remain. quit parks the
 * object far away and freezes the pieces again.
 */
using UnityEngine;

public class FragmentControl : DCAnimSimpleObject {

	public Transform exploPoint;
	public Transform fragmentAnchor;
	public float life;
	public float lifeVariable;
	float[] lifeArray;
	
	public float exploPower = 500.0f;
	public float exploPowerVariable = 100.0f;
	public float torqueSpeed = 200.0f;
	
	public Material materialNormal;
	public Material materialbullsEye;
	
	GameObject[] fragmentObjectArray;
	Vector3[] fragmentObjectPos;
	Vector3[] fragmentObjectRot;
	float fragmentCount;
	float startTime;
	
	bool isActive;
	
	public string breakSound;
	
	public void matToNormal(){
		foreach (Transform child in fragmentAnchor)
		{
			child.renderer.material = materialNormal;
		}
	}
	
	public void matToBullsEye(){
		foreach (Transform child in fragmentAnchor)
		{
			child.renderer.material = materialbullsEye;
		}
	}
	
	void Awake(){
		isActive = false;
		
		fragmentCount = fragmentAnchor.childCount;
		lifeArray = new float[fragmentAnchor.childCount];
		fragmentObjectArray = new GameObject[fragmentAnchor.childCount];
		fragmentObjectPos = new Vector3[fragmentAnchor.childCount];
		fragmentObjectRot = new Vector3[fragmentAnchor.childCount];
		
		int i = 0;
		foreach (Transform child in fragmentAnchor)
		{
			// startTime is still 0 here, so these times only matter until startup recomputes them.
			// With life 2 and lifeVariable 1, a piece expires 1.5–2.5 s after startup.
			lifeArray[i] = Random.Range(life - lifeVariable / 2, life + lifeVariable / 2) + startTime;
			fragmentObjectArray[i] = child.gameObject;
			fragmentObjectPos[i] = child.localPosition;
			fragmentObjectRot[i] = child.localEulerAngles;
			child.rigidbody.isKinematic = true;
			i++;
		}
	}
	
	public override void startup()
	{
		enabled = true;
		isActive = true;
		startTime = Time.time;
		fragmentCount = fragmentAnchor.childCount;
		
		int i = 0;
		foreach (Transform child in fragmentAnchor)
		{
			// Restores the recorded pose so a reused effect starts from the intact shape.
			child.localPosition = fragmentObjectPos[i];
			child.localEulerAngles = fragmentObjectRot[i];
			lifeArray[i] = Random.Range(life - lifeVariable / 2, life + lifeVariable / 2) + startTime;
			
			child.rigidbody.isKinematic = false;
			child.rigidbody.velocity = Vector3.zero;
			// With the defaults the force falls between 450 and 550, with a radius of 10 around
			// exploPoint.
			child.rigidbody.AddExplosionForce( Random.Range(exploPower - exploPowerVariable / 2, exploPower + exploPowerVariable / 2), exploPoint.position, 10);
			child.rigidbody.angularVelocity = new Vector3( Random.Range( -torqueSpeed, torqueSpeed ), Random.Range( -torqueSpeed, torqueSpeed ), Random.Range( -torqueSpeed, torqueSpeed ) );
			i++;
		}
		
		DCUtility.soundPop(gameObject,breakSound);
	}
	
	void Update(){
		for(int i=0;i<lifeArray.Length;i++){
			if(lifeArray[i] > 0 && Time.time > lifeArray[i]){//if the lifeArray[i] is not set -1 and current time is over of it
				// Setting -1 marks the piece as counted, so each piece lowers fragmentCount only
				// once.
				lifeArray[i] = -1;
				fragmentCount--;
			}
		}
		
		if(fragmentCount <= 0){
			quit();
		}
	}
	
	public override void quit()
	{
		isActive = false;
		// Moves the effect out of view instead of deactivating it. Kinematic pieces then stay put
		// until the next startup resets their pose.
		transform.position = new Vector3(-1000,-1000,-1000);
		
		foreach (Transform child in fragmentAnchor)
		{
			child.rigidbody.isKinematic = true;
		}
		
		// Stops Update until startup enables the component again.
		enabled = false;
	}
}
