using UnityEngine;

public class DCConst
{
	/// <summary>
	/// One leaderboard per tournament 0 to 3; placeholders like the achievement ids.
	/// </summary>
	public static readonly string[] leaderboardID = new string[]
	{
		"YOUR_LEADERBOARD_ID_TOURNAMENT_0",
		"YOUR_LEADERBOARD_ID_TOURNAMENT_1",
		"YOUR_LEADERBOARD_ID_TOURNAMENT_2",
		"YOUR_LEADERBOARD_ID_TOURNAMENT_3"
	};
}
