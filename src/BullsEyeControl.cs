/*
 * Awards bulls-eye points when the centre of a bottle is struck, either through a physics
 * collision with an object tagged "ball" or through externArrowHit. Both paths raise the shared
 * BullsEyeComobo counter, mark the arrow, add capped points to LastScore and pop the bulls-eye
 * effect. They also flag the parent bottle, so the bottle's later targetDown adds its own
 * bulls-eye bonus. Both paths assume parentObject is a bottleControl.
 */
using UnityEngine;

public class BullsEyeControl : DCObject {	
	
	public void externArrowHit(ArrowControl ac)
	{
		GameData gameData = GameControl.Instance.gameData;
		gameData.Timer = gameData.Timer;
		
		// The counter is raised before it is read, so a count of 2 becomes 3 and scores 30 points.
		GameControl.Instance.gameData.BullsEyeComobo++;
		if(!ac.isBullsEyeHit && GameControl.Instance.gameData.BullsEyeComobo != 0 && GameControl.Instance.gameData.BullsEyeComobo % 1 == 0)
		{
			ac.isBullsEyeHit = true;
		}
		
		// Points are the combo capped at 6, times 10, then times ScoreMultiply. For example, combo
		// 8 is capped to 6 and gives 60 × ScoreMultiply.
		int additionalScore = GameControl.Instance.gameData.BullsEyeComobo;
		if(additionalScore > 6)
			additionalScore = 6;
		
		additionalScore *= 10;
		
		GameControl.Instance.userData.LastScore += additionalScore * GameControl.Instance.gameData.ScoreMultiply;
		DCUtility.effectPop(DCObjectType.bullsEyeMessage, this.transform.position);
		
		(parentObject as bottleControl).isHitBulleye = true;
		
		// The label shows the bonus plus the 5 base points, without ScoreMultiply. mc is set only
		// by the bottle's targetDown and cleared in its startup, so it can be null here.
		if((parentObject as bottleControl).mc != null)
		{
			(parentObject as bottleControl).mc.setLabel(string.Format("+{0}", (additionalScore + 5).ToString()));
		}
	}

	/// <summary>
	/// Scores like externArrowHit and also counts a mission step in the easy daily mission. The
	/// colliding object must carry an ArrowControl.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if(collision.collider.gameObject.tag == "ball")
		{
			ArrowControl ac = collision.collider.gameObject.GetComponent<ArrowControl>();
			
			GameData gameData = GameControl.Instance.gameData;
			gameData.Timer = gameData.Timer;
			
			GameControl.Instance.gameData.BullsEyeComobo++;
			
			if(GameControl.Instance.tournamentType == GameControl.Tournament.dailyMissionEasy)
			{
				GameControl.Instance.gameData.CurrentMissionNum++;
			}
			
			if(!ac.isBullsEyeHit && GameControl.Instance.gameData.BullsEyeComobo != 0 && GameControl.Instance.gameData.BullsEyeComobo % 1 == 0)
			{
				ac.isBullsEyeHit = true;
			}
			
			int additionalScore = GameControl.Instance.gameData.BullsEyeComobo;
			if(additionalScore > 6)
				additionalScore = 6;
			
			additionalScore *= 10;
			
			GameControl.Instance.userData.LastScore += additionalScore * GameControl.Instance.gameData.ScoreMultiply;
			DCUtility.effectPop(DCObjectType.bullsEyeMessage, this.transform.position);
			
			(parentObject as bottleControl).isHitBulleye = true;
			
			if((parentObject as bottleControl).mc != null)
			{
				(parentObject as bottleControl).mc.setLabel(string.Format("+{0}", (additionalScore + 5).ToString()));
			}
		}
	}
}
