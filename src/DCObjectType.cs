/*
 * Numbers each kind of game object in ranges: backgrounds below 20, GUI windows 20 to 99, systems
 * from 100, 3D messages from 105, items from 150, targets from 200 and particles from 300;
 * trailing aliases reuse GUI values.
 */
using UnityEngine;

public enum DCObjectType
{
	DCDefault = 0,
	
	//. BG, Background
	loading = 1,
	titleBG = 10,
	gameBG = 11,
	rank = 12,
	
	// GUI 20 ~ 99
	titleMenu = 20,
	optionMenu = 21,
	pauseMenu = 22,
	mainUI = 23,
	bulletUI = 24,
	oppUI = 25,
	background = 26,
	gameStat = 27,
	credit = 28,
	eliminated = 29,
	gameResult = 30,
	roundInfo = 31,
	roundBox = 32,
	seasonResult = 33,
	seasonResultTrophy = 34,
	selectTournament = 35,
	shop = 36,
	tournamentInfo = 37,
	tournamentSimpleInfo = 38,
	switchDlg = 39,
	instantMsg = 40,
	shopConfirmDlg = 41,
	upgradeConfirmDlg = 42,
	seasonRetryDlg = 43,
	bgControl = 44,
	instantRoundResult = 45,
	reviveMenu = 46,
	practiceInfo = 47,
	practiceResult = 48,
	rewardHelp = 49,
	tournamentIntro = 50,
	help = 51,
	reviewReward = 52,
	countAnim = 53,
	exitMenu = 54,
	boost2x = 55,
	hintWindow = 56,
	pumpkinEventPop = 57,
	eventGamePop = 58,
	eventGameSuccess = 59,
	eventGameFailed = 60,
	missionWindow = 61,
	cloudSave = 62,
	cloudLoad = 63,
	
	// 100 ~
	aimSystem = 100,
	arrow = 101,
	playModel = 102,
	targetProvider = 103,
	timeScaleAnimator = 104,
	
	// 3D GUI 105 ~ 149
	comboMessage = 105,
	bullsEyeMessage = 106,
	doubleMessage = 107,
	tripleMessage = 108,
	
	messageBoost2x = 109,
	messageSpeedloader = 110,
	instantMessage = 111,
	ptcFireWork = 112,
	
	// 150 ~ 199
	item_genarade = 150,
	item_x2 = 151,
	item_speedLoader = 152,
	
	pumpkin = 153,
	pumpkin_frag = 154,
	
	// 200 ~ 299
	bottle = 200,
	window = 201,
	bottle2 = 202,
	window2 = 203,
	window3 = 204,
	cube = 205,
	tall = 206,
	circle = 207,
	
	windowMove = 208,
	
	/// <summary>
	/// Each _nb value here is its base target plus 50, so bottle at 200 gives bottle_nb at 250;
	/// circle and windowMove have no _nb entry.
	/// </summary>
	bottle_nb = 250,
	window_nb = 251,
	bottle2_nb = 252,
	window2_nb = 253,
	window3_nb = 254,
	cube_nb = 255,
	tall_nb = 256,
	
	/// <summary>
	/// The first six fragments are their base plus 75 (bottle 200 gives 275); roundGrass_frag
	/// breaks the pattern, so tall_frag is 282 and not 281.
	/// </summary>
	bottle_frag = 275,
	window_frag = 276,
	bottle2_frag = 277,
	window2_frag = 278,
	window3_frag = 279,
	cube_frag = 280,
	roundGrass_frag = 281,
	tall_frag = 282,
	circle_frag = 283,
	
	ptc_firework = 300,
	ptc_explosion = 301,
	
	ptc_2x = 302,
	ptc_speedLoader = 303
	
	// Other names the scripts use for the same objects.
	, switchControl = switchDlg,
	infoMiniPopup = switchDlg,
	cannotUseBucks = switchDlg,
	// the switch dialog in its info form: the callers pass "info", an OK button only
	tipBox = switchDlg,
	confirmMessageDlg = switchDlg,
	upgradeConfirme = upgradeConfirmDlg,
	creditBucksInfoList = credit,
	creditCoinInfoList = credit
}
