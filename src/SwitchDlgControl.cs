using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Yes/no question answered to parentObject through message(switchMessage, {id, msg}). With an
/// "info" key in the argument it is a notice with one OK button and answers nobody.
/// </summary>
public class SwitchDlgControl : DCAnimSimpleObject
{
	public UILabel messageLabel;
	public GameObject yesNoButtons;
	public GameObject okButton;
	
	string id;
	bool isInfo;
	
	public override void startup(object arg)
	{
		Dictionary<string, string> dic = arg as Dictionary<string, string>;
		if(dic == null)
		{
			dic = new Dictionary<string, string>();
		}
		
		id = dic.ContainsKey("id") ? dic["id"] : string.Empty;
		isInfo = dic.ContainsKey("info");
		messageLabel.text = dic.ContainsKey("message") ? dic["message"] : string.Empty;
		
		yesNoButtons.SetActive(!isInfo);
		okButton.SetActive(isInfo);
		
		base.startup();
	}
	
	public void buttonAct_yes()
	{
		answer("yes");
	}
	
	public void buttonAct_no()
	{
		answer("no");
	}
	
	public void buttonAct_ok()
	{
		if(!isInfo) return;
		quit();
	}
	
	// Quits before answering, so a parent that opens this dialog again keeps it open.
	void answer(string msg)
	{
		if(isInfo || !isStarted) return;
		
		DCObject parent = parentObject;
		quit();
		
		if(parent != null)
		{
			parent.message(DCMsgType.switchMessage, new Dictionary<string, string>{{"id", id}, {"msg", msg}});
		}
	}
}
