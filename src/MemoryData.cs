using UnityEngine;

/// <summary>
/// Values kept from the start of the session: score, bucks and coins.
/// </summary>
public class MemoryData
{
	public int score;
	public int bucks;
	public int coin;
	
	public MemoryData(int _score, int _bucks, int _coin)
	{
		score = _score;
		bucks = _bucks;
		coin = _coin;
	}
}
