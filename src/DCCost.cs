using UnityEngine;
using System;
using System.Globalization;

/// <summary>
/// A price. cost holds the amount scrambled (read and write it through Cost); data files hold it
/// plain and are loaded through Cost. A cash price is in cents. A negative cost is a step that
/// cannot be bought, shown as "Max".
/// </summary>
[Serializable]
public class DCCost
{
	public DCCostType costType;
	public int cost;
	
	public int Cost
	{
		get
		{
			return DCUtility.decryptInt(cost);
		}
		set
		{
			cost = DCUtility.encryptInt(value);
		}
	}
	
	public bool isMax()
	{
		return Cost < 0;
	}
	
	string format(int amount)
	{
		switch(costType)
		{
		case DCCostType.coin:
			return "(c)" + amount;
		case DCCostType.bucks:
			return "(b)" + amount;
		default:
			return "$" + (amount / 100f).ToString("0.00", CultureInfo.InvariantCulture);
		}
	}
	
	/// <summary>
	/// "(c)500" for coins, "(b)5" for bucks, "$0.99" for cash, "Max" when it cannot be bought.
	/// </summary>
	public string getCostString()
	{
		if(isMax())
		{
			return "Max";
		}
		return format(Cost);
	}
	
	/// <summary>
	/// The price less percent, rounded down as GameControl.consumeCostOfItem charges it: 30 on
	/// (c)500 gives "(c)350". With showOriginal the full price follows, struck through.
	/// </summary>
	public string getSaledCostString(float percent, bool showOriginal = false)
	{
		if(isMax())
		{
			return "Max";
		}
		float rate = (100f - percent) / 100f;
		string saled = format(Mathf.FloorToInt(Cost * rate));
		if(showOriginal)
		{
			return saled + " [s]" + format(Cost) + "[/s]";
		}
		return saled;
	}
}
