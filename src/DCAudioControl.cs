using UnityEngine;

/// <summary>
/// A music track (GameControl.mainTitleBGM): startup plays its AudioSource at the music volume,
/// quit stops it. Starting it while it plays only sets the volume.
/// </summary>
public class DCAudioControl : DCObject
{
	public override void startup()
	{
		bool wasPlaying = isStarted;
		base.startup();
		if(audio == null)
		{
			return;
		}
		audio.volume = GameControl.Instance.musicVolmue;
		if(!wasPlaying)
		{
			audio.Play();
		}
	}
	
	/// <summary>
	/// The object stays active: only the music stops.
	/// </summary>
	public override void quit()
	{
		isStarted = false;
		if(audio != null)
		{
			audio.Stop();
		}
	}
}
