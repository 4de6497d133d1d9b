using System;

/// <summary>
/// Scales a target's attack with the player's score: minRatio at or below minScore, maxRatio at or
/// above maxScore, linear in between.
/// </summary>
[Serializable]
public class RangeDamage
{
	public int minScore;
	public int maxScore;
	public float minRatio = 1f;
	public float maxRatio = 1f;
	
	public float getCurrentRatio(int score)
	{
		if(maxScore <= minScore)
		{
			return (score < minScore) ? minRatio : maxRatio;
		}
		float t = (float)(score - minScore) / (maxScore - minScore);
		if(t < 0f) t = 0f;
		if(t > 1f) t = 1f;
		return minRatio + (maxRatio - minRatio) * t;
	}
}
