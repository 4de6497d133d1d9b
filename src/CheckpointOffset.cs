using UnityEngine;

/// <summary>
/// Index of each tournament in UserData.checkPoint, as the tournament intro lists them.
/// </summary>
public enum CheckpointOffset
{
	MachineFactory = 0,
	GunNDoll = 1,
	SecondFactory = 2,
	ThirdFactory = 3,
	Pontocky = 4
}
