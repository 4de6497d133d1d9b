/*
 * Serializable per-round bucks and coin reward arrays.
 */
using System;

[Serializable]
public class RoundData
{
	public int[] bucksReward;
	public int[] coinReward;
}
