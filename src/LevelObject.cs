/*
 * Gives other code the world position of this object's transform.
 */
using UnityEngine;

public class LevelObject : MonoBehaviour
{
	public Vector3 positionO
	{
		get
		{
			return transform.position;
		}
	}
}
