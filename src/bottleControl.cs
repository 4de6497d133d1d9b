/*
 * Bottle target that scores when knocked down. A hit from the current arrow goes through breakDown
 * to the arrow's externArrowHit. targetDown spawns fragments and a combo message, then adds base
 * points of 5 per break, counting at most 3 breaks. When BullsEyeControl has flagged a bulls-eye,
 * targetDown also adds bulls-eye points for each break after the first. startup clears the flag
 * and message and shows the stand object that matches the tournament type.
 */
using UnityEngine;


public class bottleControl : TargetControl 
{
	public Transform fragmentObject;
	public DCObjectType fragType;
	
	public Transform sideLimit;

	
	public Transform hitPointPosition;
	public Vector3 offsetExplo;
	
	public GameObject grazingAnimAnchor;
	
	public MessageControl mc;
	public bool isHitBulleye;

	public int breakCount;
	
	public BullsEyeControl bullsEyeControl;
	
	public GameObject standObject;
	public GameObject standObject2;

	
	public override void breakDown()
	{
		ArrowControl ac = GameControl.Instance.currentArrow;
		// Nothing happens when there is no current arrow.
		if(ac == null) return;
		
		ac.externArrowHit(this);
	}
	
	public override void targetDown(bool isClearDown)
	{
		GameObject fragment = DCUtility.effectPop(fragType, this.transform.position);
		GameControl.Instance.gameData.ComboCounter++;
		GameObject effect = DCUtility.effectPop(DCObjectType.comboMessage, this.transform.position + new Vector3(0.0f,5.0f,0.0f));
		
		// Kept so that BullsEyeControl can relabel this message with its own points.
		mc = effect.GetComponent<MessageControl>();
		
		if(isHitBulleye)
		{
			fragment.GetComponent<FragmentControl>().matToBullsEye();
			
			
			// For example, with combo 2, breakCount 3 and multiplier 1, the bonus is 20 and the
			// label reads "+25x3". LastScore gains 25 × 2 = 50 here, plus 5 × 3 = 15 below.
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
		// Base points are added in both branches, with the break count capped at 3. For example,
		// breakCount 5 adds 15 × ScoreMultiply.
		GameControl.Instance.userData.LastScore += 5 * ((breakCount <= 3)?breakCount:3) * GameControl.Instance.gameData.ScoreMultiply;
		
		
		base.targetDown(isClearDown);
	}
	
	/// <summary>
	/// Shows standObject for moveTargetNormal, standObject2 for dailyMissionEasy and neither
	/// otherwise; either one may be unset.
	/// </summary>
	public virtual void OnTargetStart()
	{
		switch(GameControl.Instance.tournamentType)
		{
			case GameControl.Tournament.moveTargetNormal:

				if (standObject != null)
				{
					standObject.SetActive(true);
				}
				if (standObject2 != null)
				{
					standObject2.SetActive(false);
				}

				break;
			case GameControl.Tournament.dailyMissionEasy:

				if (standObject != null)
				{
					standObject.SetActive(false);
				}
				if (standObject2 != null)
				{
					standObject2.SetActive(true);
				}
				break;

			default:

				if (standObject != null)
				{
					standObject.SetActive(false);
				}
				if (standObject2 != null)
				{
					standObject2.SetActive(false);
				}

				break;
		}
	}

	public override void startup ()
	{
		// Cleared before base.startup, so a reused bottle starts without a bulls-eye or an old
		// message.
		isHitBulleye = false;
		mc = null;
		
		OnTargetStart();
	
		grazingAnimAnchor.transform.localEulerAngles = Vector3.zero;
		
		base.startup();
	}
}
