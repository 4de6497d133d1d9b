/*
 * Message panel whose label text is set from outside, and each startup restarts every start tween
 * from its beginning.
 */
using UnityEngine;

public class MessageControl : DCAnimSimpleObject {
	public UILabel msgLabel;

	public UITweener[] startTween;

	public void setLabel(string str){
		msgLabel.text = str;
	}	

	public override void startup ()
	{
		base.startup ();
		foreach(UITweener tween in startTween){
			tween.ResetToBeginning();
			tween.PlayForward();
		}
	}

}
