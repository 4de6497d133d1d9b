/*
 * Serializable shop item definition. Its effect magnitude and cost are encrypted at runtime, and
 * encryptData and decryptData convert them to and from their plain serialized values.
 */
using System;

[Serializable]
public class ItemData
{
	public ItemData()
	{
	}

	public enum EffectType
	{
		coinIncrease = 0,// 추가 코인 획득
		bucksIncrease = 1,// 추가 버크 획득
		itemGet = 2,// 아이템 획득
		otherEffect = 100 // 기타 효과
	}

	public string ID;
	public string itemName;
	public string itemDesc;
	public string referencePath;
	public bool isSale;

	public DCCost itemCost;
	
	public bool isConsumable;
	public EffectType effectType;
	public int effectMagntude;

	public int EffectMagnitude
	{
		get{ return DCUtility.decryptInt(effectMagntude); }
		set{ effectMagntude = DCUtility.encryptInt(value); }
	}

	public void encryptData()
	{
		itemCost.Cost = itemCost.cost;
		EffectMagnitude = effectMagntude;
	}
	public void decryptData()
	{
		itemCost.cost = itemCost.Cost;
		effectMagntude = EffectMagnitude;
	}
}
