/*
 * Spawns a 25 by 25 grid of prefab copies 9 units apart and combines all their renderers into one
 * mesh. It then loops forever, every 1.5 seconds alternately removing and re-adding every third
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MB_DynamicAddDeleteExample : MonoBehaviour {

    public GameObject prefab; 
    MB3_MeshBaker mbd;
    GameObject[] objs;
    List<GameObject> objsInCombined = new List<GameObject>();
    const int dim = 25;

    void Start() {
        mbd = GetComponent<MB3_MeshBaker>();
        GameObject[] objs = new GameObject[dim * dim];
        for (int i = 0; i < dim; i++) {
            for (int j = 0; j < dim; j++) {
                GameObject o = (GameObject)Instantiate(prefab);
                objs[i * dim + j] = o.GetComponentInChildren<MeshRenderer>().gameObject; //add the renderer
                o.transform.position = new Vector3(9 * i, 0f, 9 * j);
                // Keeps indices divisible by three: of the 625 objects, 0, 3, …, 624 give the 209
                // that the coroutine toggles.
                if ((i*dim+j) % 3 == 0) {
                    objsInCombined.Add(objs[i * dim + j]);
                }
            }
        }
        mbd.AddDeleteGameObjects(objs, null, true);
        mbd.Apply();
        // The field, not the local grid array, receives only the toggled subset.
        this.objs = objsInCombined.ToArray();
        StartCoroutine(largeNumber());
    }

    IEnumerator largeNumber() {
        while (true) {
            yield return new WaitForSeconds(1.5f);
            mbd.AddDeleteGameObjects(null, objs, true);
			mbd.Apply(true,true,true,true,true,false,false,false,false, null);
            yield return new WaitForSeconds(1.5f);
            mbd.AddDeleteGameObjects(objs, null, true);
			mbd.Apply(true,true,true,true,true,false,false,false,false, null);
        }
    }
}
