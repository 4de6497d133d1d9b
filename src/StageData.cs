/*
 * Serializable stage settings, mostly stored as strings. The background and target flags start
 * true, and the goal and ball-number flags start false.
 */
using System;
using UnityEngine;

[Serializable]
public class StageData{
	public string stageRange;
	public string tag;
	public int priority;
	
	public bool useGoalData;
	public string stageGoal;
	public bool useBallNumber;
	public string stageBallNumber;
	
	public Color colData;
	public bool useBGData = true;
	public string bgData;
	public bool useTargetData = true;
	public string targetSetString;
	public StageDataControl tControl;

}
