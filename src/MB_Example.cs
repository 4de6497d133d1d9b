/*
 * Combines the listed objects once at start, then every LateUpdate refreshes them in the combined
 * mesh and reapplies it, so the mesh follows the sources.
 */
using UnityEngine;

public class MB_Example : MonoBehaviour {

    public MB3_MeshBaker meshbaker;
    public GameObject[] objsToCombine;

    // Use this for initialization
    void Start()
    {
        meshbaker.AddDeleteGameObjects(objsToCombine, null, true);
        meshbaker.Apply();
    }

    // Update is called once per frame
    void LateUpdate()
    {
        meshbaker.UpdateGameObjects(objsToCombine, true, true, true, true, false, false, false, false, false);
        meshbaker.Apply(false, true, true, true, false, false, false, false, false, null);
    }
}
