/*
 * Pumpkin version of the bottle that appears only while DailyBuckRemain is above zero. Its
 * targetDown repeats the bottle's scoring, and on a bulls-eye it also opens the pumpkin event
 * popup. It then reports the takedown to GameControl and quits itself.
 */
using UnityEngine;

public class pumpkinControl : bottleControl {
	public ParticleSystem ps;
	
	public override void targetDown(bool isClearDown)
	{
		GameObject fragment = DCUtility.effectPop(fragType, this.transform.position);
		GameControl.Instance.gameData.ComboCounter++;
		GameObject effect = DCUtility.effectPop(DCObjectType.comboMessage, this.transform.position + new Vector3(0.0f,5.0f,0.0f));
		
		mc = effect.GetComponent<MessageControl>();
		
		if(isHitBulleye)
		{
			Debug.Log ("-------------------------is HitBulleye &  Bucks ADD!!");
			
				// The popup opens on every bulls-eye pumpkin break, before the fragments and
				// labels are set.
				DCObjectProvider.Instance.startupObject(DCObjectType.pumpkinEventPop);
			
			fragment.GetComponent<FragmentControl>().matToBullsEye();
			
			
			int additionalScore = GameControl.Instance.gameData.BullsEyeComobo;
			if(additionalScore > 6)
				additionalScore = 6;
			
			additionalScore *= 10;
			
			if(breakCount > 1)
			{
				mc.setLabel(string.Format("+{0}x{1}", ((additionalScore + 5) * GameControl.Instance.gameData.ScoreMultiply), (breakCount <= 3)?breakCount:3));
				
				GameControl.Instance.userData.LastScore += (additionalScore + 5) * (breakCount - 1) * GameControl.Instance.gameData.ScoreMultiply;
			}
			else
			{
				mc.setLabel(string.Format("+{0}", ((additionalScore + 5) * GameControl.Instance.gameData.ScoreMultiply)));
			}
		}
		else
		{
			fragment.GetComponent<FragmentControl>().matToNormal();
			
			if(breakCount > 1)
			{
				mc.setLabel(string.Format("+{0}x{1}", (5 * GameControl.Instance.gameData.ScoreMultiply), (breakCount <= 3)?breakCount:3));
			}
			else
			{
				mc.setLabel(string.Format("+{0}", (5 * GameControl.Instance.gameData.ScoreMultiply)));
			}
		}
		GameControl.Instance.userData.LastScore += 5 * ((breakCount <= 3)?breakCount:3) * GameControl.Instance.gameData.ScoreMultiply;
		
		
		// bottleControl.targetDown would score and pop the effects again: only TargetControl's part.
		GameControl.Instance.targetDown(this);
		quit();
	}
	
	/// <summary>
	/// This empty override means pumpkins never toggle the stand objects.
	/// </summary>
	public override void OnTargetStart()
	{
		
	}
	
	public override void startup ()
	{
		// When no daily bucks remain, the pumpkin quits at once and the base startup never runs.
		if(GameControl.Instance.userData.DailyBuckRemain <= 0)
		{
			quit();
			return;
		}
		
		// Clears particles left over from an earlier use of this pumpkin.
		if(ps!=null){
			ps.Clear();
		}
		
		base.startup();
	}
}
