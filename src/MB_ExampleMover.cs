using UnityEngine;

public class MB_ExampleMover : MonoBehaviour {

    public int axis;

	// Update is called once per frame
	void Update () {
        Vector3 p = new Vector3(5f, 5f, 5f);
        // axis must be 0, 1 or 2, or the Vector3 indexer throws. The chosen coordinate swings
        // between -5 and 5.
        p[axis] *= Mathf.Sin(Time.time);
        transform.position = p;
	}
}
