/*
 * Runs a short-lived effect piece. startup runs init and plays the attached audio if enabled. Each
 * frame Update moves the piece by speed and checks whether it should end; by default it ends once
 * the sprite animation stops. A setColor message tints the sprite.
 */
using UnityEngine;

public class SpritePieceControl : DCAnimSimpleObject {
	
	public UISpriteAnimation uianimation;
	public UISprite ptcSprite;
	protected GameControl gc;
	protected Transform myTransform;
	public Vector3 speed;
	
	public override void startup (){
		base.startup();
		init();
		if( audio != null && audio.enabled == true ){
			audio.Play();
		}
	}
	
	public virtual void init(){
		base.enabled = true;
		gc = GameControl.Instance;
		myTransform = this.transform;
		if( uianimation != null ){
			uianimation.Reset();
		}
	}
	
	void setColor(Color col){
		if( ptcSprite != null ){
			ptcSprite.color = col;
		}
	}
	
	void OnEnable(){
		// Runs init again on every re-enable so gc and myTransform are set before Update uses
		// them.
		init();
	}
	
	// Update is called once per frame
	void Update () {
		// speed is in local units per second. For example, (0, 100, 0) with a 0.016 s smoothed
		// frame moves the piece 1.6 units up.
		myTransform.localPosition = new Vector3(myTransform.localPosition.x + speed.x * Time.smoothDeltaTime,myTransform.localPosition.y + speed.y * Time.smoothDeltaTime,myTransform.localPosition.z + speed.z * Time.smoothDeltaTime);
		
		quitConditionCheck();
	}
	
	public virtual void quitConditionCheck ()
	{
		if( uianimation.isPlaying == false ){
			base.enabled = false;
            quit();
		}
	}
	
	public override void quit ()
	{
        base.enabled = false;
		base.quit();
	}
	
	public override void message (DCMsgType msg, object arg)
	{
		switch( msg ){
		case DCMsgType.setColor:
			// arg must be a Color; other message types are ignored.
			setColor( (Color)arg );
			break;
		}
	}
    
}
