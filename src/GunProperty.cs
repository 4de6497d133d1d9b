/*
 * Serializable gun data: base stats and upgrade cost tables for each gun, plus per-gun upgrade
 * progress. Both step counters are stored only in the form DCUtility.encryptInt produces and are
 * decoded on every read.
 */
using UnityEngine;

#region Gun
[System.Serializable]
public class UpgradeCost : DCCost
{
	public float magnitude;
}
	
[System.Serializable]
public class GunProperty
{
	public string id;
	public float reloadBasicSpeed;
	public float bulletBasicPower;
	public int bulletLoaders;
	public int additionalSpeedloader;
	public UpgradeCost[] reloadCost;
	public UpgradeCost[] bulletCost;
}
	

[System.Serializable]
public class GunUpgradeData
{
	public string id;
	
	public int upgradeStepReloadSpeed;
	public int upgradeStepBulletPower;
	
	/// <summary>
	/// The constructor goes through the setters, so both fields hold the encoded form of zero
	/// rather than a raw 0.
	/// </summary>
	public GunUpgradeData(string _id)
	{
		id = _id;
		UpgradeStepReloadSpeed = 0;
		UpgradeStepBulletPower = 0;
	}
	
	public int UpgradeStepReloadSpeed
	{
		get
		{
			int v = DCUtility.decryptInt(upgradeStepReloadSpeed);
			// A decoded value outside 0..10 reads as 0, so a stored 11 or -1 comes back as 0. The
			// setter does no clamping.
			if(v > 10 || v < 0)
			{
				v = 0;
			}
			return v;
		}
		set
		{
			upgradeStepReloadSpeed = DCUtility.encryptInt(value);
		}
	}
	
	public int UpgradeStepBulletPower
	{
		get
		{
			int v = DCUtility.decryptInt(upgradeStepBulletPower);
			if(v > 10 || v < 0)
			{
				v = 0;
			}
			return v;
		}
		set
		{
			upgradeStepBulletPower = DCUtility.encryptInt(value);
		}
	}
}
#endregion
