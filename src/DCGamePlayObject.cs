using UnityEngine;

public class DCGamePlayObject : MonoBehaviour
{
	/// <summary>
	/// Removes the object from the scene (at the end of the frame).
	/// </summary>
	public void imDead()
	{
		Destroy(gameObject);
	}
}
