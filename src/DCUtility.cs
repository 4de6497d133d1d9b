using UnityEngine;
using System;

public class DCUtility
{
	// Values in memory are kept XOR-scrambled with these keys; each decrypt is the exact inverse.
	const int intKey = 0x5A3C96E1;
	// Only the 23 mantissa bits of a float are scrambled, so its sign and exponent stay and the
	// scrambled value is still a finite float.
	const int floatKey = 0x002B5D93;
	
	public static int encryptInt(int value)
	{
		return value ^ intKey;
	}
	
	public static int decryptInt(int value)
	{
		return value ^ intKey;
	}
	
	public static float encryptFloat(float value)
	{
		return BitConverter.Int32BitsToSingle(BitConverter.SingleToInt32Bits(value) ^ floatKey);
	}
	
	public static float decryptFloat(float value)
	{
		return BitConverter.Int32BitsToSingle(BitConverter.SingleToInt32Bits(value) ^ floatKey);
	}
	
	public static GameObject effectPop(DCObjectType type, Vector3 pos)
	{
		return effectPop(type, pos, null);
	}
	
	/// <summary>
	/// Starts a free instance of that kind at pos (a new copy when all are in use) and plays the
	/// sound; null when the scene has no object of that kind.
	/// </summary>
	public static GameObject effectPop(DCObjectType type, Vector3 pos, string sound)
	{
		DCObject obj = DCObjectProvider.Instance.getFreeObject(type);
		if(obj == null)
		{
			Debug.LogWarning("effectPop: no object of type " + type);
			return null;
		}
		obj.gameObject.SetActive(true);
		obj.transform.position = pos;
		obj.startup();
		soundPop(obj.gameObject, sound);
		return obj.gameObject;
	}
	
	/// <summary>
	/// There are no sound files in this build: the sound's name is logged.
	/// </summary>
	public static void soundPop(GameObject obj, string name)
	{
		soundPop(name);
	}
	
	public static void soundPop(string name)
	{
		if(string.IsNullOrEmpty(name) || AudioListener.volume <= 0f)
		{
			return;
		}
		Debug.Log("[sound] " + name);
	}
	
	/// <summary>
	/// 1st, 2nd, 3rd, 4th, 11th, 12th, 13th, 21st, 101st, 111th.
	/// </summary>
	public static string getNumberSeqString(int n)
	{
		int lastTwo = Math.Abs(n) % 100;
		string suffix = "th";
		if(lastTwo < 11 || lastTwo > 13)
		{
			switch(lastTwo % 10)
			{
			case 1:
				suffix = "st";
				break;
			case 2:
				suffix = "nd";
				break;
			case 3:
				suffix = "rd";
				break;
			}
		}
		return n + suffix;
	}
	
	/// <summary>
	/// A random point inside the collider's box in world space.
	/// </summary>
	public static Vector3 getRandomPosFromCollider(BoxCollider box)
	{
		Transform t = box.transform;
		Vector3 local = new Vector3(
			box.center.x + UnityEngine.Random.Range(-0.5f, 0.5f) * box.size.x,
			box.center.y + UnityEngine.Random.Range(-0.5f, 0.5f) * box.size.y,
			box.center.z + UnityEngine.Random.Range(-0.5f, 0.5f) * box.size.z);
		Vector3 scaled = new Vector3(local.x * t.localScale.x, local.y * t.localScale.y, local.z * t.localScale.z);
		return t.position + t.rotation * scaled;
	}
	
	/// <summary>
	/// The letters before the number of an id: "GN03" gives "GN".
	/// </summary>
	public static string getPreFixOfNumberdString(string str)
	{
		int i = 0;
		while(i < str.Length && !char.IsDigit(str[i]))
		{
			i++;
		}
		return str.Substring(0, i);
	}
}
