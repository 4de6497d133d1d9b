/*
 * Passes ActionImpact messages up to its parent object and ignores all others.
 */
using UnityEngine;

public class RoundBoxRecieve : DCObject {
	public override void message(DCMsgType msg)
	{
		switch(msg)
		{
		case DCMsgType.ActionImpact:
			parentObject.message(msg);
			break;
		}
	}
}
