/*
 * Drives the piece with a ParticleSystem instead of a sprite animation. init can reset the shared
 * material to defaultMat before playing, and the piece quits once the system stops playing.
 */
using UnityEngine;

public class ParticleControl : SpritePieceControl {
	
	public ParticleSystem ptcSystem;
	public Material defaultMat;
	
	public override void init ()
	{
		base.enabled = true;
		gc = GameControl.Instance;
		myTransform = this.transform;
		if( defaultMat != null )
			ptcSystem.renderer.sharedMaterial = defaultMat;
		ptcSystem.Play();
	}
    
	public override void quitConditionCheck ()
	{
		if( ptcSystem.isPlaying == false ){
			base.enabled = false;
            quit();
		}
	}
	
	public void setMat(Material mat){
		// Changes the shared material, so every renderer using the same material is affected.
		ptcSystem.renderer.sharedMaterial = mat;
	}
    
}
