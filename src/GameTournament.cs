/*
 * Practice is tournament 4, after tournaments 0 to 3, which have leaderboards.
 */
using UnityEngine;

public enum GameTournament
{
	practice = 4
}
