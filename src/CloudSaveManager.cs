/*
 * Saves the current user data as a Google Play saved-games snapshot, with a screenshot as its
 * cover image. buttonAct_save starts a coroutine that captures the screen, raises SaveIndex, saves
 * locally, serializes the data and creates the snapshot, while a 30 s timeout coroutine runs
 * alongside. The save result, a conflict or the timeout each end the wait and unsubscribe.
 * isLoading blocks all three buttons in the meantime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CloudSaveManager : DCAnimSimpleObject {

	public UILabel stateLabel;

	private bool isLoading;

	private string dataTatle = "SaveData";

	/// <summary>
	/// This coroutine is started and stopped by name, so the result and conflict handlers can
	/// cancel it with StopCoroutine(string).
	/// </summary>
	private IEnumerator CheckLoadingTime(){
		isLoading = true;
		yield return new WaitForSeconds (30f);
		isLoading = false;
		Debug.Log("Time out!");
		stateLabel.text = "SAVE FAILED : Time out";
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
	}

	void OnEnable(){
		stateLabel.text = "SAVE YOUR GAME CONTENTS\n(When the cloud, please save twice.)";
	}

	private IEnumerator MakeScreenshotAndSaveGameData() {
		
		// ReadPixels has to run after the frame finishes rendering, so the coroutine waits for the
		// end of the frame first.
		yield return new WaitForEndOfFrame ();
		StartCoroutine ("CheckLoadingTime");
		//Making new screenshot
		int width = Screen.width;
		int height = Screen.height;
		Texture2D Screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);
		Screenshot.ReadPixels (new Rect(0.0f, 0.0f, width, height), 0, 0);
		Screenshot.Apply();

		long TotalPlayedTime = 20000;//All values are logged as millisecond, make sure to have conversion
		
		UserData ud = GameControl.Instance.userData;
		// The index and description are stored and saved locally before serialization, so the
		// uploaded bytes carry them.
		ud.SaveIndex += 1;
		string currentSaveName = dataTatle + ud.SaveIndex;
		
		string description = "SAVE DATE : " + System.DateTime.Now.ToString ("MM/dd/yyyy H:mm:ss");
		ud.SaveDescription = description;
		
		GameControl.Instance.saveUserData();
		byte[] byteArray = DCFileManager.ToByteArray<UserData>(ud);
		
		//Subscribe to events
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
		GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
		
		SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot (dataTatle, description, Screenshot, byteArray, TotalPlayedTime);
		// The texture is destroyed right after the snapshot call has received it.
		Destroy(Screenshot);
	}
	
	void ActionGameSaveResult(GP_SpanshotLoadResult result) {
		Debug.Log("ActionGameSaveResult: " + result.IsSucceeded + " , " + result.message);
		// A result that arrives after the timeout has cleared isLoading is only logged.
		if(!isLoading) return;
		StopCoroutine("CheckLoadingTime");
		isLoading = false;
		//Unsubscribe from events
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
		if(result.IsSucceeded) {
			stateLabel.text = "Success saving of game data!";
		} else {
			stateLabel.text = "Save failed!";
		}
	}
	
	void ActionConflict(GP_SnapshotConflict result) {
		StopCoroutine("CheckLoadingTime");
		//Unsubscribe from events
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
		GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
		
		// isLoading stays true until the available-saves event arrives, and that handler then asks
		// the player to save again.
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;

		GP_Snapshot localSnapshot = result.ConflictingSnapshot;
		UserData cloudData = DCFileManager.ByteArrayToObject<UserData>(localSnapshot.bytes);
		
		Debug.Log(string.Format("Save Conflict => SaveIndex {0} / Description : {1}", cloudData.SaveIndex, cloudData.SaveDescription));
		
		result.Resolve (localSnapshot);
	}
	
	void ActionAvailableGameSavesLoaded(GooglePlayResult res) {
		GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;
		isLoading = false;
		stateLabel.text = "Save data conflict.\n Retry save.";
	}

	public void buttonAct_save(){
		if(isLoading) return;
		stateLabel.text = "PLEASE WAIT A MOMENT";
		StartCoroutine(MakeScreenshotAndSaveGameData());
	}

	public void buttonAct_load(){
		if(isLoading) return;
		UIMenuControl.popMenu(DCObjectType.cloudLoad, null);
	}

	public void buttonAct_close(){
		if(isLoading) return;
		UIMenuControl.outMenu();
	}

}
