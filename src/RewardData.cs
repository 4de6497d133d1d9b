/*
 * Serializable reward tables per round, plus the tournament data list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RewardData
{
	public int[] roundClearPrize;
	public int[] roundClearLine;
	public int[] roundParticipant;
	public List<TournamentData>tournamentData;
}
