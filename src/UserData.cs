using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's saved progress. coinNum, bucksNum, speedLoaderNum, lastScore and dailyBuckRemain
/// hold scrambled values in memory (use the properties), like CheckPointData's; the shipped
/// default file holds them plain and encryptData scrambles them after it is read.
/// </summary>
[Serializable]
public class UserData
{
	[field: NonSerialized]
	public event DCHandler.Handler OnCreditUpdate;
	[field: NonSerialized]
	public event DCHandler.Handler OnLastScoreChange;
	[field: NonSerialized]
	public event DCHandler.Handler OnSpeedLoaderChange;
	
	public int coinNum;
	public int bucksNum;
	public int speedLoaderNum;
	public int lastScore;
	public int lastStage;
	
	// one per tournament, CheckpointOffset order: four tournaments, then the event game
	public CheckPointData[] checkPoint;
	
	public List<string> purchasedItem = new List<string>();
	// one item id per group (the id's letters, "GN" for guns); [0] is the gun
	public List<string> currentEquip = new List<string>();
	public List<GunUpgradeData> gunUpgradeData = new List<GunUpgradeData>();
	
	public string languageName;
	public bool enableSound;
	public bool enableMusic;
	// -1 to 1
	public float controlSensitive;
	public DCControlType controlType;
	
	public List<string> flagList = new List<string>();
	// date (MM/dd/yyyy) of the last daily event reward, empty before the first
	public string stringDailyReward;
	public int dailyBuckRemain;
	
	public int saveIndex;
	public string saveDescription;
	
	public int CoinNum
	{
		get
		{
			return DCUtility.decryptInt(coinNum);
		}
		set
		{
			coinNum = DCUtility.encryptInt(value);
			if(OnCreditUpdate != null)
			{
				OnCreditUpdate();
			}
		}
	}
	
	public int BucksNum
	{
		get
		{
			return DCUtility.decryptInt(bucksNum);
		}
		set
		{
			bucksNum = DCUtility.encryptInt(value);
			if(OnCreditUpdate != null)
			{
				OnCreditUpdate();
			}
		}
	}
	
	public int SpeedLoaderNum
	{
		get
		{
			return DCUtility.decryptInt(speedLoaderNum);
		}
		set
		{
			speedLoaderNum = DCUtility.encryptInt(value);
			if(OnSpeedLoaderChange != null)
			{
				OnSpeedLoaderChange();
			}
		}
	}
	
	/// <summary>
	/// The score of the round being played.
	/// </summary>
	public int LastScore
	{
		get
		{
			return DCUtility.decryptInt(lastScore);
		}
		set
		{
			lastScore = DCUtility.encryptInt(value);
			if(OnLastScoreChange != null)
			{
				OnLastScoreChange();
			}
		}
	}
	
	public int LastStage
	{
		get
		{
			return lastStage;
		}
		set
		{
			lastStage = value;
		}
	}
	
	public int DailyBuckRemain
	{
		get
		{
			return DCUtility.decryptInt(dailyBuckRemain);
		}
		set
		{
			dailyBuckRemain = DCUtility.encryptInt(value);
		}
	}
	
	public string StringDailyReward
	{
		get
		{
			return stringDailyReward;
		}
		set
		{
			stringDailyReward = value;
		}
	}
	
	public int SaveIndex
	{
		get
		{
			return saveIndex;
		}
		set
		{
			saveIndex = value;
		}
	}
	
	public string SaveDescription
	{
		get
		{
			return saveDescription;
		}
		set
		{
			saveDescription = value;
		}
	}
	
	/// <summary>
	/// The language's own name, for the options screen.
	/// </summary>
	public string LanguageName
	{
		get
		{
			if(languageName != null && languageName.ToLower() == "korean")
			{
				return "한국어";
			}
			return "English";
		}
	}
	
	public CheckPointData getCheckpointData(int index)
	{
		return checkPoint[index];
	}
	
	public void enterPurchasedItem(string id)
	{
		if(!purchasedItem.Contains(id))
		{
			purchasedItem.Add(id);
		}
	}
	
	public bool isPurchasedItem(string id)
	{
		return purchasedItem.Contains(id);
	}
	
	/// <summary>
	/// Replaces the item equipped in that group, or adds the group.
	/// </summary>
	public void equipItem(string groupID, string id)
	{
		for(int i = 0; i < currentEquip.Count; i++)
		{
			if(DCUtility.getPreFixOfNumberdString(currentEquip[i]) == groupID)
			{
				currentEquip[i] = id;
				return;
			}
		}
		currentEquip.Add(id);
	}
	
	public bool isEquipItem(string id)
	{
		return currentEquip.Contains(id);
	}
	
	/// <summary>
	/// The item equipped in that group, null when none.
	/// </summary>
	public string getGroupedEquipedItem(string groupID)
	{
		foreach(string id in currentEquip)
		{
			if(DCUtility.getPreFixOfNumberdString(id) == groupID)
			{
				return id;
			}
		}
		return null;
	}
	
	/// <summary>
	/// The gun's upgrade steps; a gun not yet upgraded gets an entry at step 0.
	/// </summary>
	public GunUpgradeData getGunUpgradeData(string id)
	{
		foreach(GunUpgradeData data in gunUpgradeData)
		{
			if(data.id == id)
			{
				return data;
			}
		}
		GunUpgradeData newData = new GunUpgradeData(id);
		gunUpgradeData.Add(newData);
		return newData;
	}
	
	public int getUpgradeStepReloadSpeed(string id)
	{
		return getGunUpgradeData(id).UpgradeStepReloadSpeed;
	}
	
	public int getUpgradeStepBulletPower(string id)
	{
		return getGunUpgradeData(id).UpgradeStepBulletPower;
	}
	
	// Steps go from 0 to 10.
	public void upgradeReloadSpeed(string id)
	{
		GunUpgradeData data = getGunUpgradeData(id);
		if(data.UpgradeStepReloadSpeed < 10)
		{
			data.UpgradeStepReloadSpeed = data.UpgradeStepReloadSpeed + 1;
		}
	}
	
	public void upgradeBulletPower(string id)
	{
		GunUpgradeData data = getGunUpgradeData(id);
		if(data.UpgradeStepBulletPower < 10)
		{
			data.UpgradeStepBulletPower = data.UpgradeStepBulletPower + 1;
		}
	}
	
	public bool isFlagList(string flag)
	{
		return flagList.Contains(flag);
	}
	
	/// <summary>
	/// Coins or bucks enough for the cost. A cash price is paid through billing, not from credit,
	/// so it is always available; a "Max" step never is.
	/// </summary>
	public bool isExistCredit(DCCost cost)
	{
		if(cost == null || cost.isMax())
		{
			return false;
		}
		switch(cost.costType)
		{
		case DCCostType.coin:
			return CoinNum >= cost.Cost;
		case DCCostType.bucks:
			return BucksNum >= cost.Cost;
		default:
			return true;
		}
	}
	
	/// <summary>
	/// Takes the cost from the credit; false (and nothing taken) when there is not enough.
	/// </summary>
	public bool consumeCredit(DCCost cost)
	{
		if(!isExistCredit(cost))
		{
			return false;
		}
		switch(cost.costType)
		{
		case DCCostType.coin:
			CoinNum -= cost.Cost;
			break;
		case DCCostType.bucks:
			BucksNum -= cost.Cost;
			break;
		}
		return true;
	}
	
	/// <summary>
	/// Only valid on plain values (the shipped default): scrambles each field in place.
	/// </summary>
	public void encryptData()
	{
		CoinNum = coinNum;
		BucksNum = bucksNum;
		SpeedLoaderNum = speedLoaderNum;
		LastScore = lastScore;
		DailyBuckRemain = dailyBuckRemain;
		foreach(CheckPointData cpd in checkPoint)
		{
			cpd.encryptData();
		}
		foreach(GunUpgradeData data in gunUpgradeData)
		{
			data.upgradeStepReloadSpeed = DCUtility.encryptInt(data.upgradeStepReloadSpeed);
			data.upgradeStepBulletPower = DCUtility.encryptInt(data.upgradeStepBulletPower);
		}
	}
}
