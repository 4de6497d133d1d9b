/*
 * Names each step of the game flow; values leave gaps, and event outcomes sit at 100 and above.
 */
using UnityEngine;

public enum DCGameStep
{
	DCDefault = 0,
		
	titleIntro = 1,
	
	eventGamePlay = 2,
	
	selectTournament = 5,
	tournamentIntro = 6,
	tournamentInfo = 10,
	roundInfo = 15,
	stageStartMsg = 20,
	stagePlay = 25,
	instantResult = 26,
	stageResult = 30,
	eliminated = 35,
	seasonResult = 40,
	practiceResult = 50,
	
	//. event
	eventSuccess = 100,
	eventFailed = 101,
}
