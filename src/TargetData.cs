/*
 * Serializable values for each target; the default rangeDamage gives a ratio of 1 at every score.
 */
using System;

[Serializable]
public class TargetData
{
	public float healthGain;
	public float attackDamage;
	public RangeDamage rangeDamage = new RangeDamage();
}
