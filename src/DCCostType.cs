/*
 * Kinds of currency in a DCCost; coin and bucks show as counts, cash as dollars from cents.
 */
using UnityEngine;

public enum DCCostType
{
	bucks = 0,
	coin = 1,
	cash = 2
}
