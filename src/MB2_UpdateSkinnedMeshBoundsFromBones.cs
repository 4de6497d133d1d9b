using UnityEngine;
using DigitalOpus.MB.Core;

//This script can be used to update the bounds of a SkinnedMeshRenderer based on the positions of bones.
//Typically the bounds don't need to be updated every frame. This script is to be used when the bones move so dramatically that the
//bounds need to be adjusted. For example when the walking animation can actually move the character substantially. If the walking bounds
//were not updated then the skinned mesh would disappear when the character walked off screen.
public class MB2_UpdateSkinnedMeshBoundsFromBones : MonoBehaviour {
	SkinnedMeshRenderer smr;
	Transform[] bones;
	
	// Use this for initialization
	void Start () {
		smr = GetComponent<SkinnedMeshRenderer>();
		// Without a renderer this logs and leaves smr null, so Update then does nothing.
		if (smr == null){
			Debug.LogError("Need to attach MB2_UpdateSkinnedMeshBoundsFromBones script to an object with a SkinnedMeshRenderer component attached.");
			return;
		}
		// The bone array is read once. Bones assigned to the renderer later are not picked up.
		bones = smr.bones;
		smr.updateWhenOffscreen = true;
		smr.updateWhenOffscreen = false; //tricks the animator to update. This will trigger the animator component also to cache the meshes correctly and prevent error "Trying to get bone velocity for a skinned mesh that doesn't cache vertices" from frequently appearing
	}
	
	// Update is called once per frame
	void Update () {
		if (smr != null){
			MB3_MeshCombiner.UpdateSkinnedMeshApproximateBoundsFromBonesStatic(bones,smr);
		}
	}


}
