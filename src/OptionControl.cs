/*
 * Options menu over the user's settings. Each button flips one setting on UserData and then calls
 * updateOptionData to redraw every label, and within this menu only the close button calls
 * saveUserData. startup sets AppControl's stateFlag to "option", and quit clears it.
 */
using UnityEngine;

public class OptionControl : DCAnimSimpleObject {

	public UISlider sensitiveSlider;
	public UILabel languageLabel;
	public UILabel soundLabel;
	public UILabel musicLabel;
	public UILabel sensitiveLabel;
	public UILabel controlLabel;
	public UIButton musicVolBtn;


	UserData ud;
	public override void startup()
	{
		AppControl.Instance.stateFlag = "option";
		
		// ud must be set before updateOptionData reads it below.
		ud = GameControl.Instance.userData;
		base.startup();

		updateOptionData();
	}
	public override void quit()
	{
		AppControl.Instance.stateFlag = string.Empty;
		base.quit();
	}

	public void updateOptionData()
	{
		// Maps controlSensitive from -1..1 onto the slider's 0..1, so -1 gives 0 and 0.5 gives
		// 0.75. updateSensitive applies the inverse.
		sensitiveSlider.value = (ud.controlSensitive+1.0f) / 2.0f;
		controlLabel.text = string.Format("{0} : {1}", Localization.Get("control"), (ud.controlType == DCControlType.normalControl ?Localization.Get("dragScreen"):Localization.Get("tilt")));
		languageLabel.text = string.Format("{0} : {1}", Localization.Get("language"), ud.LanguageName);
		soundLabel.text = string.Format("{0} : {1}", Localization.Get("sound"), (ud.enableSound ? Localization.Get("on"):Localization.Get("off")));
		musicLabel.text = string.Format("{0} : {1}", Localization.Get("bgm"), (ud.enableMusic ? Localization.Get("on"):Localization.Get("off")));
		// The music button is usable only while sound is on.
		musicVolBtn.isEnabled = ud.enableSound;
	}



	public void updateSensitive()
	{
		ud.controlSensitive = sensitiveSlider.value*2.0f-1.0f;
		sensitiveLabel.text = (ud.controlSensitive*100.0f).ToString("0");
	}

	public void buttonAct_help()
	{
		UIMenuControl.popMenu(DCObjectType.help);
	}
	public void buttonAct_language()
	{
		// Any name other than English switches to English, and English switches to Korean, so the
		// setting toggles between the two.
		if(ud.languageName == "english" || ud.languageName == "English")
		{
			ud.languageName = "Korean";
		}
		else
		{
			ud.languageName = "English";
		}
		Localization.language = ud.languageName;
		updateOptionData();
	}
	public void buttonAct_sound()
	{
		ud.enableSound = !ud.enableSound;
		// Sound is a global mute through AudioListener.volume, set to 1 or 0.
		AudioListener.volume = ud.enableSound ? 1.0f : 0.0f;
		updateOptionData();
	}
	public void buttonAct_bgm()
	{
		ud.enableMusic = !ud.enableMusic;
		GameControl.Instance.musicVolChange(ud.enableMusic ? 1.0f : 0.0f);
		updateOptionData();
	}
	public void buttonAct_close()
	{
		GameControl.Instance.saveUserData();
		UIMenuControl.outMenu();
	}

	public void buttonAct_control()
	{
		if(ud.controlType == DCControlType.normalControl)
		{
			ud.controlType = DCControlType.accelControl;
		}
		else
		{
			ud.controlType = DCControlType.normalControl;
		}
		updateOptionData();
	}
}
