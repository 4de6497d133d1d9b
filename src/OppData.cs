/*
 * Simulated tournament opponent. leveling sets its hit, miss, multi-break and interval parameters
 * from the season and round, and init resets it. fireSimulAndGetScore runs once per frame and
 * fires every shot that fits in the elapsed time. A shot either misses, which resets the combo, or
 * breaks one to three glasses through fireGlass. Tournament type, level curves, fire speed and
 * bullseye ratio come from GameControl.Instance.
 */
using System;

[Serializable]
public class OppData
{
	public string name;
	public int score;
	/// <summary>
	/// Runtime-only state set by init, not saved with the opponent data.
	/// </summary>
	[NonSerialized]
	private int bullsEyeCombo;

	[UnityEngine.HideInInspector]
	public bool bullsState;
	[UnityEngine.HideInInspector]
	public bool reloadState;

	public float bullsEyeChance;
	public float missChance;
	public float continuousBreakChance;
	public float fireInetval;
	public float fireInvervalVariant;

	public bool isSpecialist;

	[NonSerialized]
	private int bulletNum;
	[NonSerialized]
	private float lastFireTime;

	public void init()
	{
		score = 0;
		bullsEyeCombo = 0;
		lastFireTime = 0;
		bulletNum = 6;

		bullsState = false;
		reloadState = false;
	}
	public void leveling(int pSeasonNumber, int pRoundNumber)
	{
		if(isSpecialist)
		{
			hightLeveling(pSeasonNumber, pRoundNumber);
		}
		else 
		{
			normalLeveling(pSeasonNumber, pRoundNumber);
		}
	}
	private void normalLeveling(int pSeasonNumber, int pRoundNumber)
	{
		// From season 4 on, except in the GunNDoll and SecondFactory tournaments, values follow
		// the round and season curves. Otherwise they move linearly with (season - 1) / 3, which
		// Mathf.Lerp clamps to 0..1: season 2 gives a bullseye chance of about 0.41 and an
		// interval of about 2.53. Both branches subtract 0.07 per tournament type value from the
		// interval.
		if(pSeasonNumber > 3 && GameControl.Instance.tournamentType != (int)CheckpointOffset.GunNDoll && GameControl.Instance.tournamentType != (int)CheckpointOffset.SecondFactory){
			bullsEyeChance = UnityEngine.Mathf.Lerp(.62f, .75f, GameControl.Instance.oppLevelRoundCurve.Evaluate(pRoundNumber));
			missChance = UnityEngine.Mathf.Lerp(0.25f, 0.07f, GameControl.Instance.oppLevelingCurve.Evaluate(pSeasonNumber));
			continuousBreakChance = UnityEngine.Mathf.Lerp(0.5f, 0.6f, GameControl.Instance.oppLevelRoundCurve.Evaluate(pRoundNumber));
			fireInetval = UnityEngine.Mathf.Lerp(1.6f, 1.1f, GameControl.Instance.oppLevelingCurve.Evaluate(pSeasonNumber));
			fireInetval -= (GameControl.Instance.tournamentType * 0.07f);
			fireInvervalVariant = UnityEngine.Mathf.Lerp(0.2f, 0.4f, GameControl.Instance.oppLevelingCurve.Evaluate(pSeasonNumber));
		}else{
			bullsEyeChance = UnityEngine.Mathf.Lerp(0.3f, .62f, (pSeasonNumber - 1) / 3.0f);
			missChance = UnityEngine.Mathf.Lerp(0.3f, 0.25f, (pSeasonNumber - 1) / 3.0f);
			continuousBreakChance = UnityEngine.Mathf.Lerp(0.1f, 0.5f, (pSeasonNumber - 1) / 3.0f);
			fireInetval = UnityEngine.Mathf.Lerp(3.0f, 1.6f, (pSeasonNumber - 1) / 3.0f);
			fireInetval -= (GameControl.Instance.tournamentType * 0.07f);
			fireInvervalVariant = UnityEngine.Mathf.Lerp(0.2f, 0.2f, (pSeasonNumber - 1) / 3.0f);
		}
	}
	/// <summary>
	/// Same structure with stronger values; the linear branch fixes the multi-break chance at 0.2.
	/// </summary>
	private void hightLeveling(int pSeasonNumber, int pRoundNumber)
	{
		if(pSeasonNumber > 3 && GameControl.Instance.tournamentType != (int)CheckpointOffset.GunNDoll && GameControl.Instance.tournamentType != (int)CheckpointOffset.SecondFactory){
			bullsEyeChance = UnityEngine.Mathf.Lerp(.63f, .77f, GameControl.Instance.oppLevelRoundCurve.Evaluate(pRoundNumber));
			missChance = UnityEngine.Mathf.Lerp(0.23f, 0.06f, GameControl.Instance.oppLevelingCurve.Evaluate(pSeasonNumber));
			continuousBreakChance = UnityEngine.Mathf.Lerp(0.6f, 0.7f, GameControl.Instance.oppLevelRoundCurve.Evaluate(pRoundNumber));
			fireInetval = UnityEngine.Mathf.Lerp(1.4f, 1.0f, GameControl.Instance.oppLevelingCurve.Evaluate(pSeasonNumber));
			fireInetval -= (GameControl.Instance.tournamentType * 0.07f);
			fireInvervalVariant = UnityEngine.Mathf.Lerp(0.2f, 0.5f, GameControl.Instance.oppLevelingCurve.Evaluate(pSeasonNumber));
		}else{
			bullsEyeChance = UnityEngine.Mathf.Lerp(0.42f, .63f, (pSeasonNumber - 1) / 3.0f);
			missChance = UnityEngine.Mathf.Lerp(0.3f, 0.23f, (pSeasonNumber - 1) / 3.0f);
			continuousBreakChance = 0.2f;
			fireInetval = UnityEngine.Mathf.Lerp(2.0f, 1.4f, (pSeasonNumber - 1) / 3.0f);
			fireInetval -= (GameControl.Instance.tournamentType * 0.07f);
			fireInvervalVariant = UnityEngine.Mathf.Lerp(0.2f, 0.2f, (pSeasonNumber - 1) / 3.0f);
		}
	}
	/// <summary>
	/// lastFireTime is the last shot's time relative to this frame. Each pass draws a fresh
	/// interval, fireInetval / currentFireSpeed minus up to fireInvervalVariant, and fires if that
	/// shot falls inside deltaFireTime. lastFireTime -1.5 with interval 1.5 and delta 0.02 fires at
	/// 0. When no shot fits, lastFireTime shifts back by deltaFireTime for the next call.
	/// </summary>
	public int fireSimulAndGetScore(float deltaFireTime)
	{
		bool isReloaded = false;
		bool isBulls = false;
		float last = lastFireTime;
		while(true)
		{
			float interval = fireInetval / GameControl.Instance.gameData.currentFireSpeed;
			interval -= UnityEngine.Random.Range(0, fireInvervalVariant);
			last = lastFireTime;

			last += interval;
			if(last < deltaFireTime)
			{
				lastFireTime = last;
				bulletNum--;

				if(UnityEngine.Random.Range(0f,1f) < missChance)
				{
					bullsEyeCombo = 0;
					isBulls = false;
				}
				else
				{
					float contFire = UnityEngine.Random.Range(0f, 1f);
					// With a break chance of 0.6, a roll below 0.2 breaks three glasses, 0.2 to
					// 0.6 breaks two, and anything above breaks one.
					if(contFire < continuousBreakChance / 3.0f)
					{
						isBulls = fireGlass(3);
					}
					else if(contFire < continuousBreakChance)
					{
						isBulls = fireGlass(2);
					}
					else
					{
						isBulls = fireGlass(1);
					}
				}

				// After the sixth shot the magazine refills to 6 and the next shot is pushed back
				// by 3.
				if(bulletNum <= 0)
				{
					bulletNum = 6;
					lastFireTime += 3f;
					isReloaded = true;
				}
				else 
				{
					isReloaded = false;
				}
			}
			else 
			{
				lastFireTime -= deltaFireTime;
				// These flags reflect only the last shot of this call, and stay false when no shot
				// fired.
				reloadState = isReloaded;
				bullsState = isBulls;
				break;
			}
		}
		return score;
	}
	/// <summary>
	/// Each glass hits the bullseye with chance bullsEyeChance × currentBullsRatio. A hit adds (5 +
	/// 10 × combo, with combo capped at 6) × pContinuous, and a miss adds 5 × pContinuous. For
	/// example, a double break where the combo reaches 2 gives (5 + 20) × 2 = 50 for that glass.
	/// Returns true if any glass hit.
	/// </summary>
	private bool fireGlass(int pContinuous)
	{
		bool isRetBulls = false;
		GameData g = GameControl.Instance.gameData;
		bool isReloaded = false;
		for(int loop = 0; loop < pContinuous; loop++)
		{
			if(UnityEngine.Random.Range(0,1f) < bullsEyeChance * g.currentBullsRatio)
			{
				isRetBulls = true;
				
				if(!isReloaded)
				{
					isReloaded = true;
					if(bulletNum > 6) bulletNum = 6;
				}
				
				bullsEyeCombo++;
				score += (5 + (bullsEyeCombo > 6 ? 6 : bullsEyeCombo) * 10) * pContinuous;
			}
			else
				score += 5 * pContinuous;			
		}
		return isRetBulls;
	}
}
