using System;

/// <summary>
/// A tournament's name key, the coins paid with each round cleared, and the prizes for ranks 1 to 3.
/// </summary>
[Serializable]
public class TournamentData
{
	public string name;
	public int bonusCoin;
	public int[] coinPrize = new int[3];
	public int[] bucksPrize = new int[3];
}
